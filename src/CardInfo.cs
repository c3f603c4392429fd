/*
 * Holds a single inspector-set card number on a GameObject.
 */
using UnityEngine;

public class CardInfo : MonoBehaviour
{
    public int cardNumber;
}
