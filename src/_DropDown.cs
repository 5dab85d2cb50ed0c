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
    /// Appends country names in list order after any options already set in the inspector.
    /// </summary>
    void Start()
    {
        var dataList = new List<string>();
        for (int i = 0; i < countryList.readJson.Result.Count; i++)
            dataList.Add(countryList.readJson.Result[i].countryname);
        dropdown.AddOptions(dataList);

    }

}
