/*
 * Exposes a Canvas and its GraphicRaycaster and offers name-based helpers over the canvas
 * hierarchy: showing or hiding objects, setting Text, toggling Selectable interactability, and
 * finding components. The references are filled in Start, so helpers that default to the canvas
 * transform need Start to have run, unless the fields were assigned in the inspector. The set
 * helpers recurse through every descendant and act on all objects with the given name. Find
 * returns the first match and FindList returns all of them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Canvas制御.
/// </summary>
[RequireComponent(typeof(Canvas))]
public class UICanvasController : MonoBehaviour
{

    //!< Canvasクラス.
    [SerializeField]
    private Canvas m_Canvas;

    //!< Raycasterクラス.
    [SerializeField]
    private GraphicRaycaster m_GraphicRaycaster;

    // Use this for initialization
    void Start()
    {
        //!< 落としてたのでStartから取ってくるように修正する.

        m_Canvas = GetComponent<Canvas>();
        // This can be null, since only Canvas is required on this object.
        m_GraphicRaycaster = GetComponent<GraphicRaycaster>();
    }

    /// <summary>
    /// Canvasを外から使えるように.
    /// </summary>
    public Canvas GetCanvas()
    {
        return m_Canvas;
    }

    /// <summary>
    /// GraphicRaycasterを外から使えるように.
    /// </summary>
    public GraphicRaycaster GetGraphicRaycaster()
    {
        return m_GraphicRaycaster;
    }

    /// <summary>
    /// 子供のオブジェクトを上から探す.
    /// </summary>
    public void SetActive(string name, bool sw, Transform trans = null)
    {
        // Callers normally omit trans; the recursive calls pass each child in turn.
        if(trans == null)
        {
            //!< 指定がなければTransform取得.
            trans = this.m_Canvas.transform;
        }

        //!< 子供のオブジェクトを上から探す.
        foreach(Transform child in trans)
        {
            // Recursing before the name check handles descendants first, and children of inactive
            // objects are still visited.
            SetActive(name,sw,child);

            // Every child with this name is switched, not just the first one.
            if(child.name == name)
            {
                //!< 名前からアクティブのON/OFF.
                child.gameObject.SetActive(sw);
            }
        }
    }

    /// <summary>
    /// テキスト変更.
    /// </summary>
    public void SetText(string name, string text, Transform trans = null)
    {
        if(trans == null)
        {
            //!< 指定がなければ自分のトランスフォーム取得.
            trans = this.m_Canvas.transform;
        }

        //!< 子供のオブジェクトを上から探す.
        foreach(Transform child in trans)
        {
            SetText(name,text,child);

            if(child.name == name)
            {
                //!< 名前からテキストを変更.
                Text texttmp = child.GetComponent<Text>();

                // A named object without a Text is skipped without error.
                if( texttmp != null )
                {
                    texttmp.text = text;
                }
            }
        }
    }

    /// <summary>
    /// コンポーネントのインタラクティブ状態を切り替え.
    /// </summary>
    public void SetInteractive<Class>(string name, bool sw, Transform trans = null)
    where Class : Selectable
    {
        if(trans == null)
        {
            //!< 指定がなければ自分のトランスフォーム取得.
            trans = this.m_Canvas.transform;
        }

        //!< 子供のオブジェクトを上から探す.
        foreach(Transform child in trans)//探索.
        {
            SetInteractive<Class>(name,sw,child);

            if(child.name == name)
            {
                //!< 名前からコンポーネント取得.
                Class uiComponent = child.GetComponent<Class>();

                if( uiComponent != null )
                {
                    uiComponent.interactable = sw;
                }
            }
        }
    }

    /// <summary>
    /// 指定した名前のオブジェクトを探す.
    /// </summary>
    public Class Find<Class>(string name, Transform trans = null)
    where Class : Object
    {
        if(trans == null)
        {
            //!< 指定がなければ自分のトランスフォーム取得.
            trans = this.m_Canvas.transform;
        }

        //!< 子供のオブジェクトを上から探す.
        Class[] child = trans.GetComponentsInChildren<Class>();
        // GetComponentsInChildren here skips inactive objects and includes trans itself; the loop
        // returns the first name match in that order, or null.
        for(int index = 0;index < child.Length;index++)
        {
            if(child[index].name == name)
            {
                //!< 名前から探して終わる.
                return child[index];
            }
        }

        //!< 見つからなかったのでnull.
        return null;
    }

    /// <summary>
    /// 指定した名前のオブジェクトを探してListで返す.
    /// </summary>
    public List<Class> FindList<Class>(string name, Transform trans = null)
        where Class : Object
    {
        if (trans == null)
        {
            //!< 指定がなければ自分のトランスフォーム取得.
            trans = this.m_Canvas.transform;
        }

        //!< 子供のオブジェクトを上から探す.
        Class[] child = trans.GetComponentsInChildren<Class>();

        List<Class> filter = new List<Class>();

        for (int index = 0; index < child.Length; index++)
        {
            // Every match is collected, so an empty list, not null, means nothing was found.
            if (child[index].name == name)
            {
                //!< 名前が一致したものを追加.
                filter.Add(child[index]);
            }
        }

        return filter;
    }

}
