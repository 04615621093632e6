// The phone's touch screen and the editor's hands: taps on buttons, presses and drags on the touch
// zones and scroll lists, waits, leaving and returning to the app, the [ContextMenu] items, and `show`,
// which prints what is on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using AFramework;
using Spine.Unity;
using Spine.Unity.Modules;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchScreen
{
    readonly Scene m_Scene;
    PointerEventData m_Touch;
    bool m_Dragging;

    public TouchScreen(Scene scene)
    {
        m_Scene = scene;
    }

    /// <summary>
    /// words[0] is the command; too few words throws IndexOutOfRangeException, and a number that
    /// does not parse throws FormatException.
    /// </summary>
    public void Run(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                Tap(words[1]);
                break;
            case "down":
            case "drag":
            case "up":
                Touch(words[0], words[1], Number(words[2]), Number(words[3]));
                break;
            case "wait":
                PlayerLoop.RunSeconds(Number(words[1]));
                break;
            case "pause":
                PlayerLoop.SendApplicationPause(true);
                break;
            case "resume":
                PlayerLoop.SendApplicationPause(false);
                break;
            case "menu":
                // A menu item can hold spaces, so the remaining words are joined back with single
                // spaces.
                Menu(string.Join(" ", words, 1, words.Length - 1));
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// The first active object called NAME, or whose path ends with NAME when it is a path A/B;
    /// NAME#N is the N-th of those, for items that share a name.
    /// </summary>
    GameObject Find(string name)
    {
        // A '#' at index 0 is part of the name; "Enemy#2" asks for the second Enemy, "Enemy#x" is
        // looked up whole, and "#0" or a negative count never reaches zero, so nothing is found.
        int mark = name.LastIndexOf('#');
        bool counted = mark > 0 && int.TryParse(name.Substring(mark + 1), out int _);
        int nth = counted ? int.Parse(name.Substring(mark + 1)) : 1;
        string wanted = counted ? name.Substring(0, mark) : name;
        GameObject found = Find(m_Scene.Root.transform, string.Empty, wanted, ref nth);
        if (found == null)
        {
            Console.WriteLine("no active object " + name);
        }
        return found;
    }

    /// <summary>
    /// Depth-first with a node before its children, and nth counts down across the whole walk; an
    /// inactive node hides its subtree.
    /// </summary>
    static GameObject Find(Transform node, string path, string name, ref int nth)
    {
        if (!node.gameObject.activeSelf)
        {
            return null;
        }
        // Paths look like "/Root/A/B", so "A/B" matches whole segments only: "/X/A/B" but not
        // "/X/CA/B".
        path = path + "/" + node.name;
        if ((node.name == name || path.EndsWith("/" + name)) && --nth == 0)
        {
            return node.gameObject;
        }
        foreach (Transform child in node)
        {
            GameObject found = Find(child, path, name, ref nth);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    void Tap(string name)
    {
        GameObject target = Find(name);
        // Only a Button on the object itself is pressed; parents and children are not searched.
        Button button = target == null ? null : target.GetComponent<Button>();
        if (button != null)
        {
            button.OnPointerClick(new PointerEventData { position = Vector2.zero });
        }
        else if (target != null)
        {
            Console.WriteLine(name + " is not a button");
        }
    }

    /// <summary>
    /// One finger: down starts a touch on NAME's handlers, each drag moves it (the first one begins the
    /// drag), up lifts it. The same event object lives from down to up, as a touch does in Unity.
    /// </summary>
    void Touch(string phase, string name, float x, float y)
    {
        GameObject target = Find(name);
        if (target == null)
        {
            return;
        }
        var position = new Vector2(x, y);
        // A drag or up with no touch in progress starts one at its own position, so its delta is
        // zero.
        if (phase == "down" || m_Touch == null)
        {
            m_Touch = new PointerEventData { position = position };
            m_Dragging = false;
        }
        // Delta is taken before the position moves on: down at (100,200), then drag to (130,200),
        // gives (30,0).
        m_Touch.delta = position - m_Touch.position;
        m_Touch.position = position;
        switch (phase)
        {
            case "down":
                // Only handlers on the target get the event; nothing is passed up to parents.
                foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>())
                {
                    handler.OnPointerDown(m_Touch);
                }
                break;
            case "drag":
                if (!m_Dragging)
                {
                    m_Dragging = true;
                    foreach (IBeginDragHandler handler in target.GetComponents<IBeginDragHandler>())
                    {
                        handler.OnBeginDrag(m_Touch);
                    }
                }
                foreach (IDragHandler handler in target.GetComponents<IDragHandler>())
                {
                    handler.OnDrag(m_Touch);
                }
                break;
            default:
                // Up goes before EndDrag, and the event is dropped afterwards, so the next touch
                // starts fresh.
                foreach (IPointerUpHandler handler in target.GetComponents<IPointerUpHandler>())
                {
                    handler.OnPointerUp(m_Touch);
                }
                if (m_Dragging)
                {
                    foreach (IEndDragHandler handler in target.GetComponents<IEndDragHandler>())
                    {
                        handler.OnEndDrag(m_Touch);
                    }
                }
                m_Touch = null;
                break;
        }
    }

    static void Menu(string item)
    {
        // The first public method marked [ContextMenu] with exactly this text runs. Invoke passes
        // no arguments, so the method must take none. Objects FindObjectsOfType skips are never
        // searched.
        foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            foreach (MethodInfo method in behaviour.GetType().GetMethods())
            {
                var menu = method.GetCustomAttribute<UnityEngine.ContextMenu>();
                if (menu != null && menu.menuItem == item)
                {
                    method.Invoke(behaviour, null);
                    return;
                }
            }
        }
        Console.WriteLine("no menu item " + item);
    }

    public string Show()
    {
        var text = new StringBuilder("-- screen --\n");
        ShowUi(m_Scene.Canvas, string.Empty, text);
        text.Append("-- world --\n");
        // Camera.main must exist, or this throws.
        Transform camera = Camera.main.transform;
        text.Append("camera ").Append(camera.position).Append('\n');
        foreach (SkeletonAnimation fighter in UnityEngine.Object.FindObjectsOfType<SkeletonAnimation>())
        {
            text.Append(Name(fighter)).Append(' ').Append(fighter.transform.position).Append(' ').Append(fighter.AnimationName);
            text.Append(" skin ").Append(fighter.skeleton.SkinName).Append(Wear(fighter.skeleton));
            // Every SkeletonAnimation must also carry SkeletonRagdoll2D and BaseCharacter;
            // otherwise GetComponent gives null and this throws.
            if (fighter.GetComponent<SkeletonRagdoll2D>().IsActive)
            {
                text.Append(" ragdoll");
            }
            if (fighter.GetComponent<BaseCharacter>().BuiTrai.isPlaying || fighter.GetComponent<BaseCharacter>().BuiPhai.isPlaying)
            {
                text.Append(" dust");
            }
            text.Append('\n');
        }
        foreach (BaseBullet bullet in UnityEngine.Object.FindObjectsOfType<BaseBullet>())
        {
            // Lying when IsGround, stuck when its parent has a Collider2D, otherwise flying.
            string state = bullet.IsGround ? " lying" : bullet.transform.parent != null && bullet.transform.parent.GetComponent<Collider2D>() != null ? " stuck in " + bullet.transform.parent.name : " flying";
            text.Append(Name(bullet)).Append(' ').Append(bullet.transform.position).Append(state).Append('\n');
        }
        foreach (AimDot line in UnityEngine.Object.FindObjectsOfType<AimDot>())
        {
            // Points must hold at least one dot.
            text.Append("aim preview ").Append(line.Points.Count).Append(" dots from ").Append(line.Points[0].position).Append('\n');
        }
        foreach (MoveTutorial hint in UnityEngine.Object.FindObjectsOfType<MoveTutorial>())
        {
            text.Append("hint move ").Append(hint.transform.Find("ArrowAnim").localScale.x > 0 ? "right" : "left").Append('\n');
        }
        foreach (AttackTutorial hint in UnityEngine.Object.FindObjectsOfType<AttackTutorial>())
        {
            text.Append("hint attack\n");
        }
        foreach (Transform effect in EffectPool.Instance.transform)
        {
            if (effect.gameObject.activeSelf)
            {
                var score = effect.GetComponentInChildren<TextMeshPro>();
                text.Append("effect ").Append(Name(effect)).Append(' ').Append(effect.position).Append(score != null ? " " + score.text : string.Empty).Append('\n');
            }
        }
        foreach (ParticleSystem effect in UnityEngine.Object.FindObjectsOfType<ParticleSystem>())
        {
            // Only root-level particle systems are listed; ones parented under other objects are
            // left out.
            if (effect.transform.parent == null)
            {
                text.Append("effect ").Append(Name(effect)).Append(' ').Append(effect.transform.position).Append('\n');
            }
        }
        var music = SoundController.Instance.GetComponent<AudioSource>();
        text.Append("-- sound --\nmusic ").Append(music.clip != null ? music.clip.name : "none").Append(" volume ").Append(music.volume.ToString("0.##")).Append('\n');
        text.Append("time scale ").Append(Time.timeScale).Append('\n');
        return text.ToString();
    }

    /// <summary>
    /// Drops the "(Clone)" suffix that Instantiate appends, so copies read like their prefab.
    /// </summary>
    static string Name(UnityEngine.Object obj) => obj.name.Replace("(Clone)", string.Empty);

    /// <summary>
    /// The clothes a skin puts on (mask, shirt, trousers, hat), or nothing for bare ones.
    /// </summary>
    static string Wear(Spine.Skeleton skeleton)
    {
        var worn = new StringBuilder();
        // The slot order is fixed, so the output is stable: " wears a,b", or an empty string when
        // no slot has an attachment.
        foreach (string slot in new[] { "MatNa", "Ao", "VayKho", "Non" })
        {
            if (skeleton.Attachments.TryGetValue(slot, out string attachment))
            {
                worn.Append(worn.Length == 0 ? " wears " : ",").Append(attachment);
            }
        }
        return worn.ToString();
    }

    /// <summary>
    /// Each active UI object that shows something: its text, its image, whether it is a button.
    /// </summary>
    static void ShowUi(Transform node, string path, StringBuilder text)
    {
        if (!node.gameObject.activeSelf)
        {
            return;
        }
        var label = node.GetComponent<Text>();
        var image = node.GetComponent<Image>();
        var button = node.GetComponent<Button>();
        var skeleton = node.GetComponent<SkeletonGraphic>();
        var line = new StringBuilder();
        if (button != null)
        {
            line.Append(button.interactable ? " [button]" : " [button, disabled]");
        }
        if (label != null)
        {
            // Newlines are escaped so each node stays on one line.
            line.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
            // The comparison is exact: any colour but pure white counts as tinted.
            if (label.color != Color.white)
            {
                line.Append(" tinted");
            }
        }
        // A button's own image is not listed; the [button] mark stands for it.
        if (image != null && image.enabled && image.sprite != null && button == null)
        {
            line.Append(" image ").Append(image.sprite.name);
            if (image.fillAmount < 1f)
            {
                line.Append(" fill ").Append(image.fillAmount.ToString("0.##"));
            }
        }
        if (skeleton != null)
        {
            line.Append(" skin ").Append(skeleton.Skeleton.SkinName).Append(Wear(skeleton.Skeleton));
        }
        var outline = node.GetComponent<Outline>();
        if (outline != null && outline.enabled)
        {
            line.Append(" outlined");
        }
        // Nodes with nothing to show print no line, but their children are still walked.
        if (line.Length > 0)
        {
            text.Append(path).Append(node.name).Append(line).Append('\n');
        }
        foreach (Transform child in node)
        {
            ShowUi(child, path + node.name + "/", text);
        }
    }
}
