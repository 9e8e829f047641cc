/*
 * Adds nothing to Box and behaves exactly like it.
 */
using UnityEngine;

public class RandomBox:Box
{
    
}
