/*
 * Holds the static fuel amount that each hit subtracts in PlayerUI.ONGASLEAK.
 */
using UnityEngine;

public class GasTank : MonoBehaviour
{
    public static float gas_leak = .1f;
}
