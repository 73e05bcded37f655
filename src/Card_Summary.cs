/*
 * One reward in the summary of an opened chest: its picture and quantity. Its Animator shows it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class Card_Summary : MonoBehaviour
{
    public Image imgCard;
    public Image imgMask;
    public TextMeshProUGUI txtNumber;
}
