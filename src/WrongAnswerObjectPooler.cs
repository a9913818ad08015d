/*
 * Pools wrong-answer markers under one canvas. Start builds one inactive marker. GetPooledObject
 * returns the first inactive marker, or creates another when all are in use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WrongAnswerObjectPooler : MonoBehaviour
{
    public static WrongAnswerObjectPooler instance;
    public Canvas canvas;
    Vector3 v3One = Vector3.one;
    public GameObject pooledObject;
    const int pooledAmount = 1;
    List<GameObject> pooledObjects;
    public bool willGrow = true;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = Instantiate(pooledObject);
            obj.transform.SetParent(canvas.transform);    
            obj.transform.localScale = v3One;
            obj.transform.SetAsFirstSibling();

            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    public GameObject GetPooledObject()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // A marker whose parent is inactive also reports inactive here and is handed out.
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }

        // A newly grown marker is not deactivated here and is returned already added to the pool;
        // with willGrow false the caller gets null.
        if (willGrow)
        {
            GameObject obj = Instantiate(pooledObject);
            obj.transform.SetParent(canvas.transform);
            obj.transform.localScale = v3One;
            obj.transform.SetAsFirstSibling();

            pooledObjects.Add(obj);
            return obj;
        }

        return null;
    }
}
