/*
 * Weighs the two sides' power on the battle screen: the player's share of the sum fills the bar,
 * and each side's power is written beside it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PowerBar : MonoBehaviour
{
    [SerializeField]
    private Image _playerFill;

    [SerializeField]
    private TextMeshProUGUI _txtPlayer;

    [SerializeField]
    private TextMeshProUGUI _txtEnemy;

    /// <summary>
    /// With no power on either side the bar stands at the middle.
    /// </summary>
    public void SetValue(int playerPower, int enemyPower)
    {
        int sum = playerPower + enemyPower;
        float share = sum > 0 ? (float)playerPower / sum : 0.5f;

        if (_playerFill != null)
        {
            _playerFill.fillAmount = share;
        }
        if (_txtPlayer != null)
        {
            _txtPlayer.text = playerPower.ToString();
        }
        if (_txtEnemy != null)
        {
            _txtEnemy.text = enemyPower.ToString();
        }
    }
}
