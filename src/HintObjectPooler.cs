/*
 * Creates hint markers in pairs: one under the left canvas and one under the right. Each is scaled
 * to one, moved behind its siblings and left inactive. Awake publishes the static instance. Start
 * builds the first pair, and each GetPooledObjects call empties the list and fills it with a fresh
 * pair.
 */
using System.Collections.Generic;
using UnityEngine;

public class HintObjectPooler : MonoBehaviour
{
    public static HintObjectPooler instance;
    public Canvas canvasLeft, canvasRight;
    private static readonly Vector3 v3One = Vector3.one;
    public GameObject pooledObject;
    const int pooledAmount = 2;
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
            // Even indices go left and odd ones go right, so index 0 is the left marker and 1 the
            // right.
            if(i %2 == 0)
            {
                obj.transform.SetParent(canvasLeft.transform);
            }
            else
            {
                obj.transform.SetParent(canvasRight.transform);
            }
            
            obj.transform.localScale = v3One;
            obj.transform.SetAsFirstSibling();

            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    public List<GameObject> GetPooledObjects()
    {
        pooledObjects.Clear();
        // With willGrow false, the list stays cleared and the caller gets an empty list.
        if (willGrow)
        {
            for (int i = 0; i < pooledAmount; i++)
            {
                GameObject obj = Instantiate(pooledObject);
                if (i % 2 == 0)
                {
                    obj.transform.SetParent(canvasLeft.transform);
                }
                else
                {
                    obj.transform.SetParent(canvasRight.transform);
                }
                obj.transform.localScale = v3One;
                obj.transform.SetAsFirstSibling();

                obj.SetActive(false);
                pooledObjects.Add(obj);
            }
        }

        return pooledObjects;
    }
}
