/*
 * Adds nothing to Box and behaves exactly like it.
 */
using CnControls;
using TMPro;
using UnityEngine;

public class PriceBox:Box
{

}
