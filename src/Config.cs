/*
 * Holds scene objects read by other components, such as the walls swapped around the paw camera,
 * plus a click-blocking flag.
 */
using Jalvizo;
using UnityEngine;



public class Config : Singleton<Config>
{
    public Material highlightMaterial;
    public GameObject walls;
    public GameObject smallWalls;
    public GameObject pawCamLight;
    public GameObject player;
    public PawCamConfig fridgeConfig;


#pragma warning restore 0649
    [HideInInspector]
    public bool mouseClickBlocked = false;
}
