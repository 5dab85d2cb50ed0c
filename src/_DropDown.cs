using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class _DropDown : MonoBehaviour
{
    private Dropdown dropdown;
    private _CountryList countryList;
    private void Awake()
    {
        countryList = GameObject.Find("CountryList").GetComponent<_CountryList>();
        dropdown = GetComponent<Dropdown>();
    }
    /// <summary>
    /// Appends country names in list order after any options already set in the inspector, once the
    /// list has arrived.
    /// </summary>
    IEnumerator Start()
    {
        while (countryList.readJson.Result.Count == 0)
            yield return null;
        var dataList = new List<string>();
        for (int i = 0; i < countryList.readJson.Result.Count; i++)
            dataList.Add(countryList.readJson.Result[i].countryname);
        dropdown.AddOptions(dataList);

    }

}
