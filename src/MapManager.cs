/*
 * Builds the scrolling background when a game starts and returns it to the pool when the game
 * stops. LoadBackground picks a BackgroundInfor and spawns three copies of its item tree as
 * groups. It then measures one group's width and lays the groups side by side for
 * BackgroundGroupLoopManager. CreateBackgroundItem recursively spawns each item and its children
 * from BackgroundPool. The start and stop handlers are attached in Awake, so only events raised
 * after Awake are handled.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapManager : MonoBehaviour
{
    public static MapManager Instance;

    public GameObject BackgroumdGroup;
    public GameObject BackgroundItemPrefab;

    public Transform BackgroundContainer;
    public List<LevelInfor> Levels;
    public List<BackgroundInfor> Backgrounds;
    public BackgroundInfor CurBackgroundInfor;
    
    public BackgroundGroupLoopManager BackgroundGroupLoopManager;
    
        
    public Vector3 _startCamPos;
    private float mMapOffset;
    private Vector3[] mFreezePositionCaches;

    public bool IsRandomBackground = true;

    private void Awake()
    {
        // The camera is forced to x 0, y 0, z -10 and that position is stored, so every
        // LoadBackground restarts from the same view.
        Camera.main.transform.position = new Vector3(0, 0, -10);
        _startCamPos = Camera.main.transform.position;
        Instance = this;
        ActionPhase.EventOnStartGame += OnStartGame;
        ActionPhase.EventOnStopGame += OnStopGame;
        // Empties the container before any pooled groups are spawned into it.
        GameHelper.DeleteDestroyImmediateAllChilds(BackgroundContainer);
        
    }
    void OnStopGame()
    {
        ClearBackground();
    }

    void OnDestroy()
    {
        ActionPhase.EventOnStartGame -= OnStartGame;
        ActionPhase.EventOnStopGame -= OnStopGame;
    }

    void OnStartGame()
    {
        LoadBackground();
    }
    public float MinY = -1f;
    public float MaxY = 1f;
    /// <summary>
    /// These lines are editor guides at MinY and MaxY, drawn from x -10 rightward.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.DrawRay(new Vector3(-10, MinY), Vector3.right * 1000);
        Gizmos.DrawRay(new Vector3(-10, MaxY), Vector3.right * 1000);
    }
    public void LoadBackground()
    {
        Camera.main.transform.position = _startCamPos;
        if (IsRandomBackground)
        {
            CurBackgroundInfor =Backgrounds[Random.Range(0, Backgrounds.Count)];
         }
        else
        {
            // With random off, the level index picks the background; a level past the end of the
            // list falls back to random, for example level 5 with 3 backgrounds.
            if (GameController.Instance.CurLevelPlay< Backgrounds.Count)
            {
                CurBackgroundInfor =Backgrounds[GameController.Instance.CurLevelPlay];
            }
            else
            {
                CurBackgroundInfor = Backgrounds[Random.Range(0, Backgrounds.Count)];
            }
        }
        // Groups is rebuilt from scratch on every load.
        BackgroundGroupLoopManager.Groups.Clear();
        const int count = 3;
        for (int i = 0; i < count; i++)
        {
            var t = BackgroundPool.Pool.Spawn(BackgroumdGroup, BackgroundContainer);
            BackgroundGroupLoopManager.Groups.Add(t.transform);
            var levelInfor = CurBackgroundInfor;
            // Items are placed at world positions while all three groups still sit together, so
            // the later group shifts carry their items along.
            foreach (var bgi in levelInfor.Items)
            {
                CreateBackgroundItem(bgi, t);
            }
        }
       
        // The first group's width sets the spacing: a 20-unit-wide group leaves the groups offset
        // by -20, 0 and +20, with limits at -25 and 25.
        var bounds = getBounds(BackgroundGroupLoopManager.Groups[0].gameObject);
        var step = bounds.size.x;
        
        BackgroundGroupLoopManager.Groups[0].transform.position+=new Vector3(-step,0);
        BackgroundGroupLoopManager.Groups[2].transform.position+=new Vector3(step,0);
        BackgroundGroupLoopManager.Step = step;

     
        // The 5-unit margin puts each limit beyond the outer group's offset.
        BackgroundGroupLoopManager.LimitLeft = -step - 5f;
        BackgroundGroupLoopManager.LimitRight = step + 5;
        if (CurBackgroundInfor.Sun != null)
        {
            // The sun is parented to the camera, so it stays fixed in view while the groups
            // scroll.
            CreateBackgroundItem(CurBackgroundInfor.Sun,Camera.main.transform);
        }
    }

    public void CreateBackgroundItem(BackgroundItemInfor infor, Transform parent)
    {
        // The item is spawned without a parent and then reparented, and Position below is set as a
        // world position, not relative to the parent.
        var bg = BackgroundPool.Pool.Spawn(BackgroundItemPrefab);
        bg.SetParent(parent);
        bg.name = infor.Name;
        bg.position = infor.Position;
        bg.localScale = infor.Scale;
        bg.eulerAngles = infor.Angle;
        GameHelper.OrderByY(bg);
        // Items with no sprite keep the prefab's renderer settings and act only as transforms for
        // their children.
        if (infor.Sprite != null)
        {
            SpriteRenderer sr = bg.GetComponent<SpriteRenderer>();
            sr.sprite = infor.Sprite;
            sr.color = infor.Color;
            sr.sortingOrder = infor.SortingOrder;
            sr.sortingLayerName = infor.SortingLayerName;
        }

        int level1Count = infor.Childs.Count;

        for (int i = 0; i < level1Count; i++)
        {
            BackgroundItemInfor item1Level = infor.Childs[i];
            
            // Recursion depth follows the depth of the Childs tree, and each child is parented to
            // the item just spawned.
            CreateBackgroundItem(item1Level,bg);
        }

        // This runs for every item and sets the same color each time, taken from the current
        // background.
        Camera.main.backgroundColor = CurBackgroundInfor.BgColor;
    }

    public void ClearBackground()
    {
        // Despawns everything from BackgroundPool, including the sun under the camera.
        BackgroundPool.Pool.DespawnAll();
    }

    /// <summary>
    /// Uses the object's own renderer first. If that renderer has zero width or is absent, it grows
    /// a box from the object's position over the children's renderers, recursing into any child
    /// without one, so the box always contains the pivot.
    /// </summary>
    Bounds getBounds(GameObject objeto)
    {
        Bounds retorno = getRenderBounds(objeto);

        if (retorno.extents.x == 0)
        {
            retorno = new Bounds(objeto.transform.position, Vector3.zero);
            foreach (Transform hijo in objeto.transform)
            {
                Renderer render = hijo.GetComponent<Renderer>();
                if (render)
                {
                    retorno.Encapsulate(render.bounds);
                }
                else
                {
                    retorno.Encapsulate(getBounds(hijo.gameObject));
                }
            }
        }

        return retorno;
    }

    Bounds getRenderBounds(GameObject objeto)
    {
        Bounds retorno = new Bounds(Vector3.zero, Vector3.zero);
        Renderer render = objeto.GetComponent<Renderer>();
        if (render != null)
        {
            return render.bounds;
        }

        return retorno;
    }
}
