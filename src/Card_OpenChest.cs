/*
 * The reward card that comes out of an opening chest: its picture, name and quantity ("+" for a
 * resource, "x" for cards). It flies in over the reveal time; until then a touch can skip to its
 * end.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Card_OpenChest : MonoBehaviour
{
    private const float RevealTime = 0.5f;

    [SerializeField] private Image _imgCard;
    [SerializeField] private TextMeshProUGUI _txtName;
    [SerializeField] private TextMeshProUGUI _txtQuantity;

    private float _revealLeft;

    public bool CanSkipAnim
    {
        get { return _revealLeft > 0; }
    }

    public void SetupCard(RewardItemData reward)
    {
        CardAsset asset = Resources.Load<CardAsset>("CardAsset/" + reward.Id);
        if (asset != null)
        {
            _imgCard.sprite = asset.cardIcon;
        }
        _txtName.text = reward.Id;
        _txtQuantity.text = (reward.Id.Contains("Resource") ? "+" : "x") + reward.Qty;
        _revealLeft = RevealTime;
    }

    public void SkipAnim()
    {
        _revealLeft = 0;
    }

    private void Update()
    {
        if (_revealLeft > 0)
        {
            _revealLeft -= Time.deltaTime;
        }
    }
}
