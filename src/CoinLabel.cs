/*
 * Shows an integer as right-aligned digits across the CoinLabelTip children found in Awake, hiding
 * unused leading tips and telling each digit tip whether the value went down.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinLabel : MonoBehaviour
{
    private List<CoinLabelTip> _labelTipList;
    private int _value;

    private void Awake()
    {
        _labelTipList = new List<CoinLabelTip>(transform.GetComponentsInChildren<CoinLabelTip>());
    }

    private void UpdateLabelText(int value,bool needToAnimation)
    {
        // Example: 5 tips and value 123 give offset 2, so tips 0 and 1 are deleted and tips 2 to 4
        // show '1', '2', '3'.
        var digitOffset = _labelTipList.Count - value.ToString().Length;
        for (var i = 0; i < _labelTipList.Count; ++i)
        {
            if (i < digitOffset)
            {
                _labelTipList[i].Delete(needToAnimation);
            }
            else
            {
                _labelTipList[i].gameObject.SetActive(true);
                _labelTipList[i].SetValue(value.ToString()[i - digitOffset],needToAnimation,value < _value);
            }
        }
    }

    public void SetValue(int value,bool needToAnimation)
    {
        // The label is updated before _value is stored, so the comparison inside still sees the
        // previous value.
        UpdateLabelText(value,needToAnimation);
        _value = value;
    }
}
