using UnityEngine;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour
{
	public static GameObject poolHolder;
	public static List<string> pooledNames;
	public static List<List<GameObject>> pooledObjects = new List<List<GameObject>>();
	public static GameObject foop;
	public static bool disableMe = false;
	public static bool useCache = true;
	public static int poolMax = 3;
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	/**
	 * Initializes pools by name and creates a new GameObject called OUTILS_1POOL_HOLDER for use by the PoolManager.
	 * It will only execute makePools if the holder has not been created yet.
	 */
	public static void init()
	{
		if (!disableMe)
		{
			if (poolHolder == null)
			{
				poolHolder = new GameObject();
				poolHolder.transform.localPosition = new Vector3(0,0,0);
				poolHolder.name = "OUTILS_1POOL_HOLDER";
				makePools();
			}
		}
		else
		{
			Debug.Log("Pool Manager is disabled");
		}
	}
	
	/**
	 * Calls clearPools.
	 */
	public static void cleanup()
	{
		clearPools();
	}
	
	/**
	 * Multi-dimensionally clears all pooled objects after calling this function.
	 */
	public static void clearPools()
	{
		if (!disableMe)
		{
			while (pooledObjects.Count > 0)
			{
				if (pooledObjects[0] != null)
				{
					while (pooledObjects[0].Count > 0)
					{
						if (pooledObjects[0][0] != null)
						{
							Object.DestroyImmediate(pooledObjects[0][0]);
						}
						pooledObjects[0].RemoveAt(0);
					}
				}
				pooledObjects.RemoveAt(0);
			}
		}
	}
	
	/**
	 * Instantiates pooled objects based on their name in List<string> pooledNames.
	 * Stores pooled objects in List<List<GameObject>> pooledObjects.
	 * The number of pooled objects instantiated is based on int poolMax.
	 * Each pooled object is named pooledName_POOL
	 * All pooled objects are parented to the pool holder in an attempt to keep the Hierarchy clean.
	 */
	public static void makePools()
	{
		if (!disableMe)
		{
			clearPools();
			if (useCache)
			{
				if (pooledNames == null) pooledNames = new List<string>();
				GameObject goTemp;
				
				for (int i = 0; i < pooledNames.Count; i++)
				{
					pooledObjects.Add(new List<GameObject>());
				}
				
				for (int i = 0; i < pooledNames.Count; i++) // number of pools
				{
					for (int j = 0; j < poolMax; j++) // number of objects in this pool
					{
						pooledObjects[i].Add(goTemp = inst(pooledNames[i]));
						goTemp.transform.parent = poolHolder.transform;
						string cleanName = goTemp.name;
						cleanName = cleanName.Replace("_POOL",string.Empty).Replace("(Clone)",string.Empty).Replace("_REPOOL",string.Empty); // clean the name of any POOL markings
						goTemp.name += "_POOL";
						goTemp.SetActive(false);
					}
				}
			}
		}
	}
	
	/**
	 * Arg: string. 'string' is the name of the pooled object you want to activate. 
	 * 1. If there is an object available in pooledObjects, this fxn detaches it from its parent, sets it active and returns it.
	 * 2. If there are no objects available in pooledObjects, it will instantiate another without pooling it.
	 * 		That way you can still use this function even if you don't specify a number of pooled objects.
	 */
	public static GameObject make(string inString)
	{
		if (!disableMe)
		{
			if ((pooledNames == null)||(pooledNames.IndexOf (inString) > -1))
			{
				
				if ((useCache)&&(pooledNames != null)&&(pooledNames.Count > 0)&&(pooledObjects != null)&&(pooledObjects.Count > 0))
				{
					int poolIndex = pooledNames.IndexOf (inString);
					if ((pooledObjects[poolIndex].Count > 0)&&(pooledObjects[poolIndex][0] != null))
					{
						GameObject go;
						if (pooledObjects[poolIndex].Count > 1)
						{
							go = pooledObjects[poolIndex][1];
							pooledObjects[poolIndex].Remove (go);
							
						}
						else
						{
							go = (GameObject)Object.Instantiate(pooledObjects[poolIndex][0].gameObject);
						}
						
						go.name = go.name.Replace("_POOL",string.Empty).Replace("(Clone)",string.Empty).Replace("_REPOOL",string.Empty); // clean the name of any POOL markings
						go.SetActive(true);
						go.transform.parent = null;
						return go;
					}
					else
					{
						return inst(inString);
					}
				}
				else
				{
					return inst(inString);
				}
			}
			else
			{
				return inst(inString);
			}
		}
		else
		{
			return inst("null");
		}
	}
	
	
	/**
	 * Arg: string. 'inString' is the name of the object you want to instantiate.
	 */
	public static GameObject inst(string inString)
	{
		if (!disableMe)
		{
			return (GameObject)Object.Instantiate(Resources.Load(inString, typeof(GameObject)));
		}
		else
		{
			return new GameObject("PoolManager is Disabled");
		}
	}
	
	/**
	 * Arg GameObject. This function disables the target GameObject.
	 * If the target is not found in pooledObjects, it's just immediately destroyed.
	 * If the target is found in pooledObjects, the object is then TESTED if it is already in pooledObjects.
	 * If it is not, it is readded while the pool holds fewer than poolMax objects, otherwise it is destroyed.
	 * If it is already in pooledObjects, it is left as it is.
	 */
	public static void killGameObject(GameObject inObj, bool childrenOnly = false)
	{
		if (inObj != null)
		{
			string cleanName = inObj.name;
			cleanName = cleanName.Replace("_POOL",string.Empty).Replace("(Clone)",string.Empty).Replace("_REPOOL",string.Empty); // clean the name of any POOL markings
			int poolIndex = pooledNames.IndexOf(cleanName);
			if (poolIndex > -1)
			{
				if (pooledObjects[poolIndex].IndexOf(inObj) == -1)
				{
					if (pooledObjects[poolIndex].Count < poolMax)
					{
						pooledObjects[poolIndex].Add(inObj);
						inObj.SetActive(false);
						inObj.transform.parent = poolHolder.transform;
						inObj.name += "_REPOOL";
					}
					else
					{
						Object.DestroyImmediate(inObj);
					}
				}
				else
				{
					//inObj has already been added to pooledObjects! don't add it twice!
				}
			}
			else
			{
				// the pool does not exist
				Object.DestroyImmediate(inObj);
			}
		}
		else
		{
			Debug.Log("PoolManager::KillGameObject - passed a null object");
		}
	}
}
