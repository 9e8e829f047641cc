/*
 * Holds two scene object references that StartShow reads to bind timeline tracks.
 */
using UnityEngine;

public class BindObjs : MonoBehaviour
{
    public GameObject mainBrain;
    public GameObject blackBarObj;
}
