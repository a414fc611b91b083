/*
 * Wraps enemy objects and pools any class. GameObjData.CreateObj loads a resource, instantiates it
 * inactive under the enemy parent and places it on a radius-300 circle through GameState. TObjPool
 * pre-builds up to 100 items through a create delegate, and hands them out from an inactive queue
 * while tracking them in an active list. Released items go back to the queue. Deleted and released
 * items pass to the destroy delegate.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using UnityEngine.UI;
using PigeonCoopToolkit.Effects.Trails;
public class GameObjData
{
    public GameObject gameObject;
    public int Id;
    public EnemyAbs.MoveMode mode;
    public SmoothTrail st;
    /// <summary>
    /// The parameterless constructor lets GameObjData satisfy the pool's new() constraint.
    /// </summary>
    public GameObjData()
    {

    }
    public GameObjData(GameObject gameObject)
    {
        this.gameObject = gameObject;
        // The Id is the current enemy count, so two objects created between spawns share an Id and
        // a name.
        this.Id = GameState.instance.EnemyNum;
        gameObject.transform.position = GameState.instance.RandomInitEnemyPos(300);
        gameObject.transform.SetParent(GameState.instance.EnemyParent.transform);
        st=gameObject.GetComponentInChildren<SmoothTrail>();
        gameObject.name = "arrow" + Id.ToString();
    }

    public static GameObjData CreateObj(params object[] param)
    {
        // param[0] is the Resources path. An empty path or a missing prefab returns null.
        string Path = param[0] as string;
        if (string.IsNullOrEmpty(Path))
        {
            return null;
        }
        GameObject prefab = Resources.Load(Path) as GameObject;
        if (prefab == null)
        {
            return null;
        }
        prefab = GameObject.Instantiate(prefab);
        prefab.transform.SetParent(GameState.instance.EnemyParent.transform);
        prefab.SetActive(false);
        GameObjData _gameObj = new GameObjData(prefab);
        return _gameObj;
    }

    public static void ReleaseObj(GameObjData Data)
    {
        if (Data != null)
        {
            Data.Release();
        }
    }

    /// <summary>
    /// Deactivates the object and then destroys it. A null object is skipped.
    /// </summary>
    public void Release()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);
            GameObject.Destroy(gameObject);
        }

    }
}


/// <summary>
/// 对象池
/// </summary>
/// <typeparam name="T"></typeparam>
public class TObjPool<T> where T : class, new()

{
    //创建的委托
    public delegate T Creat(params object[] _params);

    public delegate void Destory(T t);
    private Creat preCreat = null;

    private Destory preDestory = null;

    //非激活的个数
    private Queue<T> m_InactivedGameObj = null;
    //已经激活的个数
    private List<T> m_ActivedGameObj = null;
    object[] _params;
    /// <summary>
    /// A null create delegate logs an error and leaves both collections null. count is clamped to
    /// 0..100, so for example 150 pre-builds 100.
    /// </summary>
    public TObjPool(int count, Creat pCreat, Destory pDestory, params object[] _vparams)//根据使用的数量来初始化数量
    {
        if (pCreat == null)
        {
            Debug.LogError("TObjPool 对象池,委托为空");
            return;
        }
        preCreat = pCreat;

        preDestory = pDestory;
        _params = _vparams;
        //最大对象池数量
        int minNum = 0;
        int maxNum = 100;
        count = Mathf.Clamp(count, minNum, maxNum);

        //初始化非激活对象
        m_InactivedGameObj = new Queue<T>();
        for (int i = 0; i < count; ++i)
        {
            T go = preCreat(_params);
            m_InactivedGameObj.Enqueue(go);
        }

        //初始化已经激活的对象池
        m_ActivedGameObj = new List<T>();
    }

    //释放
    public void Release()
    {
        // Both sets are passed to the destroy delegate before both are cleared.
        foreach (var go in m_InactivedGameObj)
        {
            if (preDestory != null)
            {
                preDestory(go);
            }
        }

        for (int i = 0; i < m_ActivedGameObj.Count; ++i)
        {
            if (preDestory != null)
            {
                preDestory(m_ActivedGameObj[i]);
            }
        }
        //释放
        m_InactivedGameObj.Clear();

        m_ActivedGameObj.Clear();

    }

    //获取当前激活的个数
    public int GetActiveObjCount()
    {
        return m_ActivedGameObj.Count;
    }

    //获取一个激活的
    public T GetOneActivedGameObj()
    {
        T t = null;
        // When the queue is empty, a new item is built and an error logs the current active count.
        if (m_InactivedGameObj.Count > 0)
        {
            t = m_InactivedGameObj.Dequeue();
        }
        else
        {
            //如果不够就创建
            Debug.LogErrorFormat("当前正在使用数量 ：{0}", m_ActivedGameObj.Count);
            t = preCreat(_params);
        }

        m_ActivedGameObj.Add(t);

        return t;
    }

    //激活的放到不激活的组里面
    public bool Obj_ActiveToInActive(T obj)
    {
        if (obj != null)
        {
            if (m_ActivedGameObj.Contains(obj))
            {
                m_ActivedGameObj.Remove(obj);
            }
            // The check keeps an item from being queued twice.
            if (!m_InactivedGameObj.Contains(obj))
            {
                m_InactivedGameObj.Enqueue(obj);
            }


            return true;
        }

        return false;
    }

    //删除一个对象
    public bool DeleteOneGameObj(T obj)
    {
        if (obj != null)
        {
            if (m_ActivedGameObj.Contains(obj))
            {
                m_ActivedGameObj.Remove(obj);
            }
            else if (m_InactivedGameObj.Contains(obj))
            {
                //出队列
                m_InactivedGameObj = new Queue<T>(m_InactivedGameObj.Where(x => x != obj));
            }

            if (preDestory != null)
            {
                preDestory(obj);
            }

            return true;
        }

        return false;
    }

    //全部隐藏
    public void InActiveAllGameObj()
    {
        //先复制
        List<T> list = new List<T>(m_ActivedGameObj);

        //遍历所有激活的
        for (int i = 0; i < list.Count; ++i)
        {
            Obj_ActiveToInActive(list[i]);
        }
    }
}
