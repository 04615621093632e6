/*
 * On start, walks every weapon's upgrade entries in data order. For each entry marked ready, it
 * puts the entry's icon on the first Image under the next child of this object and sizes it to a
 * height of 100.
 */
using UnityEngine;
using UnityEngine.UI;
public class WeaponGroupPromoPack : MonoBehaviour
{
    public GameObject Prefab;
    void Start()
    {
        var lists = GameData.Instance.WeaponInfors.Weapons;
        int count = transform.childCount;
        int index = 0;
        foreach (var weaponinfo in lists)
        {
            int level = 0;
            foreach (var info in weaponinfo.UpdataInfors)
            {
                if (info.IsReady)
                {
                    var image = transform.GetChild(index).GetChild(0).GetComponent<Image>();
                    image.sprite = info.Icon;
                    GameHelper.SetSizeFollowHeight(image, 100);
                    index++;
                    level++;
                }
            }
        }
    }
}
