using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers shared by the scripts: saving data assets, depth sorting by height and UI sizing.
/// </summary>
public static class GameHelper
{
    /// <summary>
    /// Folder of the data assets' JSON files; the launcher sets it to the folder it loaded them from.
    /// </summary>
    public static string DataFolder = "data";

    /// <summary>
    /// Writes the asset back to its JSON file, as saving the asset in the editor did.
    /// </summary>
    public static void SaveData(ScriptableObject asset)
    {
        string path = Path.Combine(DataFolder, asset.name + ".json");
        File.WriteAllText(path, JsonUtility.ToJson(asset, true));
    }

    /// <summary>
    /// Whatever stands lower on screen draws in front: the sorting order grows as y goes down.
    /// </summary>
    public static void OrderByY(Transform target)
    {
        int order = (int)(-target.position.y * 100);
        foreach (Renderer renderer in target.GetComponents<Renderer>())
        {
            renderer.sortingOrder = order;
        }
    }

    public static void DeleteDestroyImmediateAllChilds(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Object.DestroyImmediate(parent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Keeps the height and sets the width from the sprite's aspect; without a sprite nothing changes.
    /// </summary>
    public static void SetSizeFollowHeight(Image image, float height)
    {
        if (image.sprite == null)
        {
            return;
        }
        Rect rect = image.sprite.rect;
        image.GetComponent<RectTransform>().sizeDelta = new Vector2(height * rect.width / rect.height, height);
    }
}
