/*
 * Supplies three scene Transforms used as parents for monsters, temporary objects and the player.
 * The manager is found in the scene or created on first use. Each getter makes a named empty
 * GameObject when its container is unset or destroyed. A setter lets a scene supply its own
 * Transform instead.
 */
using UnityEngine;

public class ContainersManager : MonoBehaviour {

    #region SINGLETON

    static ContainersManager containersManager;
    static ContainersManager instance {
        get {
            // Unity's null check is also true for a destroyed manager, so after a scene change it
            // is searched for again.
            if (containersManager == null) {
                Debug.LogWarning("Trying to find ContainersManager.");
                containersManager = FindObjectOfType<ContainersManager>();

                if (containersManager == null) {
                    Debug.LogWarning("No ContainersManager in scene. Creating one.");
                    GameObject GO = GameObject.Instantiate( new GameObject() );
                    containersManager = GO.AddComponent<ContainersManager>();                    
                }
            }
            return containersManager;
        }
    }

    #endregion

    #region CONTAINERS
    Transform _Monsters;
    public static Transform Monsters {
        get {
            // A container destroyed with its scene compares as null and is rebuilt on next access.
            if (instance._Monsters == null)
            {
                instance._Monsters = new GameObject("Container_Monsters").transform;
            }

            return instance._Monsters;
        }
        set {
            instance._Monsters = value;
        }
    }


    Transform _TempObjects;
    public static Transform TempObjects {
        get {
            if (instance._TempObjects == null)
            {
                instance._TempObjects = new GameObject("Container_TempObjects").transform;
            }

            return instance._TempObjects;
        }
        set {
            instance._TempObjects = value;
        }
    }

    Transform _Player;
    public static Transform Player {
        get {
            if (instance._Player == null) {
                instance._Player = new GameObject("Container_Player").transform;
            }

            return instance._Player;
        }
        set {
            instance._Player = value;
        }
    }
    #endregion
}
