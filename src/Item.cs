/*
 * Defines one item as a ScriptableObject asset holding a name, an icon, a short explanation and an
 * obtained flag, with getters for each.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Item", menuName = "CreateItem")] //ScriptableObject化

public class Item : ScriptableObject
{
    [SerializeField] //ITEM項目
    private string itemName; //"○ゎるど"

    [SerializeField]
    private Sprite icon; //画像...

    [SerializeField,TextArea(1,3)] //3行ボックス
    private string itemExplain; //ほん説明

    /// <summary>
    /// Public and serialized, so code can set it directly; a change lives on the shared asset that
    /// every holder of this item sees.
    /// </summary>
    [SerializeField]
    public bool isObtained = false; //獲得できていない

    public string GetItemName() { return itemName; }

    public Sprite GetIcon() { return icon; }

    public string GetItemExplain() { return itemExplain; }

    public bool GetIsObtained() { return isObtained; }

}
