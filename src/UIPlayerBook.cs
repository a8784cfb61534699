/*
 * Shows a catalogue of book items of one rank in a pooled grid. Awake builds itemDictionary once,
 * from ItemBook rows with BookUnitType 0, grouping item rows by their Rank. ShowItems collects the
 * grid's children as a free pool sorted by name, then fills one slot per item from the pool or by
 * cloning the template. It hides leftover slots and repositions the grid. OnChooseForce switches
 * rank by enum name, and OnClickItem fills and shows the info panel for the id stored on a slot's
 * click button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

public class UIPlayerBook : UIControl
{
    /// <summary>
    /// Values mirror Tab_Item.Rank. A rank outside these names is still used as a dictionary key
    /// after the cast.
    /// </summary>
    private enum ItemRank :int
    {
        None = 0,
        Normal = 1,
        Excellent = 2,
        Rare = 3,
    }

    /// <summary>
    /// Starts at Normal and is reset to it in Awake; InitUIData redraws whichever rank is current.
    /// </summary>
    private ItemRank currentShownRank = ItemRank.Normal;
    private WalnutUiStructure wus;
    private UIGrid uIGridGrid;
    private UIDraggablePanel uiDragablePanel;
    private WalnutUiStructure walnutUiStructureTemplate;

    // item info
    private WalnutUiStructure walnutUiStructureItemInfo;

    // for cache
    private List<GameObject> canUsedChild;
    private Dictionary<ItemRank, List<Tab_Item>> itemDictionary;

    void Awake()
    {
        currentShownRank = ItemRank.Normal;
        wus = this.GetComponent<WalnutUiStructure>();
        uIGridGrid = wus.GetObj<UIGrid>("grid");
        walnutUiStructureTemplate = wus.GetObj<WalnutUiStructure>("template");
        walnutUiStructureItemInfo = wus.GetObj<WalnutUiStructure>("itemInfo");
        uiDragablePanel = NGUITools.FindInParents<UIDraggablePanel>(uIGridGrid.gameObject);
        // The template gets the same zero-padded name scheme as cloned slots ("001"), so name
        // sorting treats it like a slot.
        walnutUiStructureTemplate.name = string.Format("{0:D3}", 1);
        NGUITools.SetActive(walnutUiStructureTemplate.gameObject , false);
        NGUITools.SetActive(walnutUiStructureItemInfo.gameObject, false);
        canUsedChild = new List<GameObject>();
        BuildUIBookDictionary();
    }

    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
        ShowItems(currentShownRank);
    }

    void ShowItems(ItemRank itemRank)
    {
        CollectAllChildren();
        List<Tab_Item> itemList = null;
        // A rank with no items leaves every slot hidden, giving an empty grid.
        if (itemDictionary.TryGetValue(itemRank, out itemList))
        {
            foreach (Tab_Item item in itemList)
            {
                GameObject goItemSlot = GetEmptySlot();
                WalnutUiStructure wusItemSlot = goItemSlot.GetComponent<WalnutUiStructure>();
                UILabel num = wusItemSlot.GetObj<UILabel>("num");
                UISprite icon = wusItemSlot.GetObj<UISprite>("icon");
                GameObject goDisable = wusItemSlot.GetObj<GameObject>("disable");
                UIButtonMessage goClickButton = wusItemSlot.GetObj<UIButtonMessage>("click");

                int itemCount = GetItemCount(item);
                num.text = itemCount.ToString();
                // The greyed overlay is shown when the player owns none of the item.
                NGUITools.SetActive(goDisable, itemCount < 1);
                GlobalFunction.ChangeSpriteAtlas(icon, item.HaveIcon);
                // The slot's click button carries the item id as text, and OnClickItem parses it
                // back.
                goClickButton.strParam = item.ID.ToString();
                NGUITools.SetActive(goItemSlot, true);
            }
        }
        // Unused pool slots are hidden, and hideInactive makes Reposition skip them.
        UnActiveUnUsedChild();
        // Sorting by name keeps slots in creation order because the names are zero-padded. For
        // example, "009" sorts before "010" for up to 999 slots.
        uIGridGrid.sorted = true;
        uIGridGrid.hideInactive =true;
        uIGridGrid.Reposition();
        uiDragablePanel.ResetPosition();
    }

    int GetItemCount(Tab_Item tabItem)
    {
        return PlayerItem.Inst.GetMaterialNumByID(tabItem.ID);
    }

    void CollectAllChildren()
    {
        canUsedChild.Clear();
        Transform t = uIGridGrid.transform;
        int c = t.GetChildCount();
        for (int i=0; i<c; ++i) 
        {
            Transform child = t.GetChild(i);
            canUsedChild.Add(child.gameObject);
        }
        // Slots are handed out in name order, so items fill the grid from the first displayed
        // position.
        canUsedChild.Sort((GameObject x, GameObject y) =>
        {
            return x.name.CompareTo(y.name);
        });
    }   

    void UnActiveUnUsedChild()
    {
        foreach (GameObject g in canUsedChild)
        {
            NGUITools.SetActive(g, false);
        }
    }

    GameObject GetEmptySlot()
    {
        GameObject goItemSlot = null;
        if (canUsedChild.Count > 0)
        {
            goItemSlot = canUsedChild[0];
            canUsedChild.RemoveAt(0);
        }
        if (goItemSlot == null)
        {
            Transform grid = uIGridGrid.transform;
            goItemSlot = NGUITools.AddChild(uIGridGrid.gameObject, walnutUiStructureTemplate.gameObject, false);
            // The name comes from the child count after adding. For example, a grid that already
            // had 5 children names the new slot "006".
            goItemSlot.name = string.Format("{0:D3}", grid.childCount);
        }
        return goItemSlot;
    }

    void BuildUIBookDictionary()
    {
        // The dictionary is built once per instance; later calls do nothing.
        if (itemDictionary == null)
        {
            itemDictionary = new Dictionary<ItemRank, List<Tab_Item>>();
            foreach (Tab_ItemBook tabItemBook in TableManager.GetItemBook().Values)
            {
                if (tabItemBook.BookUnitType == 0)
                {
                    int num = tabItemBook.GetBookUnitIDCount();
                    for (int i = 0; i < num; ++i)
                    {
                        int itemId = tabItemBook.GetBookUnitIDbyIndex(i);
                        // Zero or negative ids and ids without an item row are skipped. An item
                        // listed in several books is added once per listing.
                        if (itemId > 0)
                        {
                            Tab_Item tabItem = TableManager.GetItemByID(itemId);
                            if (tabItem != null)
                            {
                                ItemRank itemRank = (ItemRank)tabItem.Rank;
                                List<Tab_Item> itemList = null;
                                if (!itemDictionary.TryGetValue(itemRank, out itemList))
                                {
                                    itemList = new List<Tab_Item>();
                                    itemDictionary.Add(itemRank, itemList);
                                }
                                itemList.Add(tabItem);
                            }
                        }
                    }
                }
            }
        }
    }

    void OnChooseForce(string type)
    {
        // Accepts an enum name such as "Rare" or a numeric string such as "3"; any other string
        // makes Enum.Parse throw. Choosing the rank already shown does not redraw the grid.
        ItemRank itemRank = (ItemRank)Enum.Parse(typeof(ItemRank), type);
        if (itemRank != currentShownRank)
        {
            currentShownRank = itemRank;
            ShowItems(currentShownRank);
        }
    }

    void OnBtnClose()
    {
        UIManager.Active.CloseUI(UIInfo.PlayerBookMenu);
        // Unlike OnBtnBack, closing also resets the build manager's state to None.
        UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
    }

    void OnBtnBack()
    {
        UIManager.Active.CloseUI(UIInfo.PlayerBookMenu);
    }

    void OnClickItem(string itemStrId)
    {
        int itemId = 0;
        // A non-numeric id or an unknown item leaves the info panel as it was.
        if (int.TryParse(itemStrId, out itemId))
        {
            Tab_Item tabItem = TableManager.GetItemByID(itemId);
            if(tabItem != null)
            {
                UILabel itemName = walnutUiStructureItemInfo.GetObj<UILabel>("name");
                UISprite icon = walnutUiStructureItemInfo.GetObj<UISprite>("icon");
                UILabel desc = walnutUiStructureItemInfo.GetObj<UILabel>("info");
                itemName.text = Global.GetString(tabItem.Name);
                GlobalFunction.ChangeSpriteAtlas(icon, tabItem.HaveIcon);
                desc.text = Global.GetString(tabItem.Explain);
                NGUITools.SetActive(walnutUiStructureItemInfo.gameObject, true);
            }
        }
    }
}
