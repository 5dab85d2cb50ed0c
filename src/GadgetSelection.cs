/*
 * Lets the player spend a Snatcher or Magnet gadget from the counts in DataLoader's loaded result,
 * where gadgets[0] is the snatcher and gadgets[1] the magnet. Update copies both counts into their
 * labels each frame, so spending shows at once. Selecting a gadget whose count is at least 1 shows
 * its object for ten seconds and calls GadgetSubtraction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class GadgetSelection : MonoBehaviour
{
    [SerializeField] Text SnatchetText;
    [SerializeField] Text MagnetText;
    [SerializeField] GameObject Snatcher; 
    [SerializeField] GameObject Magnet;
    [SerializeField] Button SnatcherButton;
    [SerializeField] Button MagnetButton;
    private DataLoader dataLoader;

    GadgetSubtraction gadgetSubtraction;
    void Awake()
    {
        Snatcher.SetActive(false);
        Magnet.SetActive(false);
        gadgetSubtraction = GameObject.Find("GadgetSubtraction").GetComponent<GadgetSubtraction>();
        dataLoader = GameObject.Find("DataLoader").GetComponent<DataLoader>();
    }

    private void Update()
    {
        SnatchetText.text = dataLoader.readJson.Result.gadgets[0].quantity.ToString();
        MagnetText.text = dataLoader.readJson.Result.gadgets[1].quantity.ToString();
    }
    public void SelectSnatcher()
    {
        if (dataLoader.readJson.Result.gadgets[0].quantity >= 1)
        {
            StartCoroutine(EnableGadget(Snatcher));
            gadgetSubtraction.GADGET1();
        }
    }
    public void SelectMagnet()
    {
        if (dataLoader.readJson.Result.gadgets[1].quantity >= 1)
        {
            StartCoroutine(EnableGadget(Magnet));
            gadgetSubtraction.GADGET2();
        }
    }

    IEnumerator EnableGadget(GameObject gadget)
    {
        // Both buttons are disabled and nothing here enables them again, so only one gadget can be
        // picked through them for each load of this object.
        SnatcherButton.enabled = false;
        MagnetButton.enabled = false;
        gadget.SetActive(true);
        yield return new WaitForSeconds(10);
        gadget.SetActive(false);
    }
}
