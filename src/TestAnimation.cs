/*
 * Test for the campaign star reward. Selecting spawns flying stars through MainHud. When they
 * arrive, the counter pops, the slider gains one star, and the chests at 15 and 30 stars pop up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Random = UnityEngine.Random;

public class TestAnimation : MonoBehaviour {
    [SerializeField] private Slider _starSlider;
    [SerializeField] private GameObject _totalCampaignStar;
    [SerializeField] private TextMeshProUGUI _txtStar;

    [SerializeField] private GameObject _15starChest;
    [SerializeField] private GameObject _30starChest;

    [SerializeField] private GameObject _15Mark;
    [SerializeField] private GameObject _30Mark;

    public void OnSelected() {
        var instance = MainHud.Default;
        // Random.value lies in [0, 1], so count is 1 or 2, and 3 only when the value is exactly 1.
        // The slider gains 1 whatever the count.
        int count = (int) Mathf.Floor(Random.value*2 + 1);

        var initialPosition = transform.position;
        Vector2 startPos = _starSlider.transform.position;

        StartCoroutine(instance.SpawnFlyingStar(count, initialPosition, startPos, () => {
            _totalCampaignStar.GetComponent<Animator>().SetTrigger("Popout");
            AddSliderValue(1);
            TriggerChestAnimation();
        }));
    }

    private void AddSliderValue(int _value) {
        _starSlider.value += _value;
        _txtStar.text = _starSlider.value.ToString() + KEYS.ICON.STAR;
    }

    private void TriggerChestAnimation() {
        // The checks are cumulative, so at 30 stars or more both chests are checked each time.
        if (_starSlider.value >= 15) {
            CheckAnimationofChest(_15starChest, _15Mark);
        }


        if (_starSlider.value >= 30) {
            CheckAnimationofChest(_30starChest, _30Mark);
        }
    }

    private void CheckAnimationofChest(GameObject _gameobjectChest, GameObject _gameobjectMark) {
        // A chest already in its CampaignChest state is left alone, so further stars do not
        // retrigger its popup.
        if (!_gameobjectChest.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CampaignChest")) {
            _gameobjectChest.GetComponent<Animator>().SetTrigger("Popup");
            _gameobjectChest.GetComponent<Button>().enabled = true;
            _gameobjectMark.SetActive(false);
        }
    }
}
