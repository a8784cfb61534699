/*
 * Reuses a list root's child objects instead of rebuilding them. A caller gathers the non-template
 * children with GetCanUseItemList, then takes one per entry from GetNewItemObj, which pops the
 * first reusable item or creates the prefab under root when none remain. Finally it passes the
 * leftovers to UnActiveUnuseItem to hide them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 列表item的工具类
/// </summary>
public class UITools
{
    /// <summary>
    /// 获取新的物体
    /// </summary>
    /// <returns></returns>
    public static GameObject GetNewItemObj(List<GameObject> canUseList, GameObject root, GameObject prefab)
    {
        GameObject go = null;
        if (canUseList.Count > 0)
        {
            go = canUseList[0];
            canUseList.RemoveAt(0);
        }
        else
        {
            go = NGUITools.AddChild(root, prefab, false);
        }

        NGUITools.SetActiveSelf(go, true);
        return go;
    }

    public static T GetNewItemObj<T>(List<T> canUseList, GameObject root, GameObject prefab) where T : Component
    {
        T t = null;
        if (canUseList.Count > 0)
        {
            t = canUseList[0];
            canUseList.RemoveAt(0);
        }
        else
        {
            // The prefab must carry a T; otherwise GetComponent returns null and the rename below
            // throws.
            t = NGUITools.AddChild(root, prefab, false).GetComponent<T>();
        }

        // Every item handed out is renamed "000", whatever name it had before.
        t.name = string.Format("{0:D3}", 0);
        NGUITools.SetActiveSelf(t.gameObject, true);
        return t;
    }

    /// <summary>
    /// 获取根节点下可用的图标OBJ
    /// </summary>
    public static List<GameObject> GetCanUseItemList(GameObject root)
    {
        List<GameObject> canUseList = new List<GameObject>();
        Transform t = root.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject go = t.GetChild(i).gameObject;

            if (IsNotTemplateGameObject(go))
            {
                canUseList.Add(go);
            }
        }
        return canUseList;
    }

    public static List<T> GetCanUseItemList<T>(GameObject root) where T : Component
    {
        List<T> canUseList = new List<T>();
        Transform t = root.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            T tt = child.GetComponent<T>();

            if (tt != null
                && IsNotTemplateGameObject(child.gameObject))
            {
                canUseList.Add(tt);
            }
        }
        return canUseList;
    }

    /// <summary>
    /// 将不再需要的OBJ置为非激活
    /// </summary>
    /// <param name="canUseList"></param>
    public static void UnActiveUnuseItem(List<GameObject> canUseList)
    {
        foreach (GameObject go in canUseList)
        {
            NGUITools.SetActiveSelf(go, false);
        }
    }

    public static void UnActiveUnuseItem<T>(List<T> canUseList) where T : Component
    {
        foreach (T t in canUseList)
        {
            NGUITools.SetActiveSelf(t.gameObject, false);
        }
    }

    /// <summary>
    /// 判断当前的物体是否为模板物体（模板物体不能重复使用）
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    private static bool IsNotTemplateGameObject(GameObject go)
    {
        // The match ignores case, so "Item_Template_01" also counts as a template and is left out
        // of the reusable list.
        bool isNotTemplate = !go.name.ToLower().Contains("template_");

        // 如果该物体时模板物体，而且是激活状态的话，应该将它调整为未激活状态，以免被再次重复使用导致布局出问题
        if (!isNotTemplate && go.activeSelf)
        {
            NGUITools.SetActiveSelf(go, false);
        }

        return isNotTemplate;
    }

}
