/*
 * Holds the ordered list of Item assets that is read by index.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ItemDataBase",menuName ="CreateItemDataBase")] //ScriptableObject化

public class ItemDataBase : ScriptableObject
{
    [SerializeField]
    private List<Item> itemlists;
    public List<Item> GetItemLists() { return itemlists; }
}
