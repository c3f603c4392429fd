/*
 * Keeps reusable instances of five prefabs (coins, two projectile types, small and big meat)
 * behind the static ObjectPooler.current. Start fills each list with its configured count of
 * inactive instances. Each GetPooled method returns the first instance not active in the
 * hierarchy. The caller positions and activates it, and it becomes free again once deactivated.
 * When every instance is busy, willGrow decides between creating and keeping a new one or
 * returning null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour
{
    /// <summary>
    /// Set by the most recent Awake, so with two poolers in a scene the later one wins.
    /// </summary>
    public static ObjectPooler current;

    [Header("Coin")]
    public GameObject coin;
    private List<GameObject> coinPooledObjects;
    public int coinPooledAmount = 1;

    [Header("Projectile0")]
    public GameObject projectile0;
    private List<GameObject> projectile0PooledObjects;
    public int projectile0PooledAmount = 5;

    [Header("Projectile1")]
    public GameObject projectile1;
    private List<GameObject> projectile1PooledObjects;
    public int projectile1PooledAmount = 5;

    [Header("SmallMeat")]
    public GameObject smallMeat;
    private List<GameObject> smallMeatPooledObjects;
    public int smallMeatPooledAmount = 1;

    [Header("BigMeat")]
    public GameObject bigMeat;
    private List<GameObject> bigMeatPooledObjects;
    public int bigMeatPooledAmount = 1;

    /// <summary>
    /// One switch shared by all five pools.
    /// </summary>
    public bool willGrow = true;
    

    void Awake()
    {
        // Assigned in Awake so other scripts can read current early, although the lists are only
        // filled in this object's Start.
        current = this;
    }

    void Start()
    {
        // Each list is created here, so a GetPooled call before this Start would find no list.
        coinPooledObjects = new List<GameObject>();
        for (int i = 0; i < coinPooledAmount; i++)
        {
            GameObject obj = Instantiate(coin);
            obj.SetActive(false);
            coinPooledObjects.Add(obj);
        }

        projectile0PooledObjects = new List<GameObject>();
        for (int i = 0; i < projectile0PooledAmount; i++)
        {
            GameObject obj = Instantiate(projectile0);
            obj.SetActive(false);
            projectile0PooledObjects.Add(obj);
        }

        projectile1PooledObjects = new List<GameObject>();
        for (int i = 0; i < projectile1PooledAmount; i++)
        {
            GameObject obj = Instantiate(projectile1);
            obj.SetActive(false);
            projectile1PooledObjects.Add(obj);
        }

        smallMeatPooledObjects = new List<GameObject>();
        for (int i = 0; i < smallMeatPooledAmount; i++)
        {
            GameObject obj = Instantiate(smallMeat);
            obj.SetActive(false);
            smallMeatPooledObjects.Add(obj);
        }

        bigMeatPooledObjects = new List<GameObject>();
        for (int i = 0; i < bigMeatPooledAmount; i++)
        {
            GameObject obj = Instantiate(bigMeat);
            obj.SetActive(false);
            bigMeatPooledObjects.Add(obj);
        }
    }

    public GameObject GetPooledCoin()
    {
        for (int i = 0; i < coinPooledObjects.Count; i++)
        {
            // activeInHierarchy is also false when a parent is inactive, so such an object counts
            // as free.
            if (!coinPooledObjects[i].activeInHierarchy)
            {
                return coinPooledObjects[i];
            }
        }
        if (willGrow)
        {
            // A grown instance is not deactivated here; it keeps the prefab's active state and
            // stays in the list for later reuse.
            GameObject obj = Instantiate(coin);
            coinPooledObjects.Add(obj);
            return obj;
        }
        // Null only when willGrow is false and every instance is active.
        return null;
    }

    public GameObject GetPooledProjectile0()
    {
        for (int i = 0; i < projectile0PooledObjects.Count; i++)
        {
            if (!projectile0PooledObjects[i].activeInHierarchy)
            {
                return projectile0PooledObjects[i];
            }
        }
        if (willGrow)
        {
            GameObject obj = Instantiate(projectile0);
            projectile0PooledObjects.Add(obj);
            return obj;
        }
        return null;
    }
    public GameObject GetPooledProjectile1()
    {
        for (int i = 0; i < projectile1PooledObjects.Count; i++)
        {
            if (!projectile1PooledObjects[i].activeInHierarchy)
            {
                return projectile1PooledObjects[i];
            }
        }
        if (willGrow)
        {
            GameObject obj = Instantiate(projectile1);
            projectile1PooledObjects.Add(obj);
            return obj;
        }
        return null;
    }

    public GameObject GetPooledSmallMeat()
    {
        for (int i = 0; i < smallMeatPooledObjects.Count; i++)
        {
            if (!smallMeatPooledObjects[i].activeInHierarchy)
            {
                return smallMeatPooledObjects[i];
            }
        }
        if (willGrow)
        {
            GameObject obj = Instantiate(smallMeat);
            smallMeatPooledObjects.Add(obj);
            return obj;
        }
        return null;
    }

    public GameObject GetPooledBigMeat()
    {
        for (int i = 0; i < bigMeatPooledObjects.Count; i++)
        {
            if (!bigMeatPooledObjects[i].activeInHierarchy)
            {
                return bigMeatPooledObjects[i];
            }
        }
        if (willGrow)
        {
            GameObject obj = Instantiate(bigMeat);
            bigMeatPooledObjects.Add(obj);
            return obj;
        }
        return null;
    }
}
