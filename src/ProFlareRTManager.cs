/*
 * Holds the scene's ProFlareBatch behind a static instance that is assigned in Awake.
 */
using UnityEngine;

public class ProFlareRTManager : MonoBehaviour 
{
    public static ProFlareRTManager Instance;

    public ProFlareBatch RTProFlareBatch;

    void Awake()
    {
        Instance = this;
    }
}
