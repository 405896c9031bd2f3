/*
 * Handles a click on one option of a result-screen drop-down and stores the choice as a temporary
 * selection on the selected product. The kind of option comes from its three Choice flags:
 * material, material country or manufacturing region. Start sets the option's icon. A click copies
 * the option's label into the section header, toggles the section through
 * DropDownSectionResultScript, saves the value, and shows or hides the next button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class DropDownContentResultScript : MonoBehaviour, IPointerClickHandler
{

    //  section info
    public GameObject dropDownSection;
    public NavigationScript navigationScript;

    //  other infos
    public PMaterial material;
    public bool materialChoice;
    //
    public Country manufacturingRegion;
    public bool materialCountryChoice;
    public Country materialCountry;
    public bool manufacturingRegionChoice;

    // Use this for initialization
    void Start()
    {
        // Requires a scene object named "Navigation" carrying a NavigationScript; its datasManager
        // and next button are used on every click.
        navigationScript = GameObject.Find("Navigation").transform.GetComponent<NavigationScript>();

        if (materialChoice == true)
        {
            // Icon names come from the material name lowercased with spaces, hyphens, "(solid)"
            // and "(abs)" removed. For example, "Organic-Cotton (solid)" loads
            // "Images/icons/black/organiccottonb".
            string materialNameSpriteFormat = material.name.Trim().ToLower().Replace("(solid)", string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty).Replace("(abs)", string.Empty);
            Sprite ico = Resources.Load<Sprite>("Images/icons/black/" + materialNameSpriteFormat + "b");
            this.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ico;
        }
        if (materialCountryChoice == true)
        {
            string materialNameSpriteFormat = material.name.Trim().ToLower().Replace("(solid)", string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty).Replace("(abs)", string.Empty);
            Sprite ico = Resources.Load<Sprite>("Images/icons/white/" + materialNameSpriteFormat + "w");
            this.dropDownSection.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = ico;
        }
        if (manufacturingRegionChoice == true)
        {
            this.dropDownSection.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/pin/pin_manufacturing");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    //  this function allows to set the dropDownContent informations
    public void ClickOnDropDownContent()
    {
        string content = this.transform.GetChild(0).GetChild(1).GetComponent<Text>().text;
        this.dropDownSection.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = content;
        this.dropDownSection.GetComponent<DropDownSectionResultScript>().ClickOnDropDownSection();

        //  checking for set stuff and switch section to ok button if is set
        if (materialChoice == true)     //  set material choice
        {
            // The component gets a new PMaterial built from this option rather than the option's
            // own instance, so the later tempCountry assignment lands on that new object.
            dropDownSection.GetComponent<DropDownSectionResultScript>().productComponent.tempMaterial = new PMaterial(material);
            string sprite_material_name_format = material.name.Trim().ToLower().Replace("(solid)", string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty).Replace("(abs)", string.Empty);
            Sprite ico = Resources.Load<Sprite>("Images/icons/white/" + sprite_material_name_format + "w");
            this.dropDownSection.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = ico;

            //  checking if okbutton should be displayed
            bool okButton = true;
            // The next button turns on only once every component of the selected product has a
            // temporary material.
            foreach (ProductComponent pc in navigationScript.datasManager.selectedProduct.components)
            {
                if (pc.tempMaterial == null)
                    okButton = false;
            }
            navigationScript.resultChangeNextButton.SetActive(okButton);
        }
        if (materialCountryChoice == true)  //  set material country choice
        {
            dropDownSection.GetComponent<DropDownSectionResultScript>().productComponent.tempMaterial.tempCountry = new Country(materialCountry);
            
            //  checking if okbutton should be displayed
            bool okButton = true;
            foreach (ProductComponent pc in navigationScript.datasManager.selectedProduct.components)
            {
                if (pc.tempMaterial.tempCountry == null)
                    okButton = false;
            }
            navigationScript.resultChangeNextButton.SetActive(okButton);
        }
        if (manufacturingRegionChoice == true)
        {
            // A region choice needs only this one value, so the next button is enabled without
            // checking components.
            navigationScript.datasManager.selectedProduct.tempManufacturingRegion = this.manufacturingRegion;  //  set the selected product manyfacturing region
            //  checking if okbutton should be displayed
            navigationScript.resultChangeNextButton.SetActive(true);
        }

    }
    public void OnPointerClick(PointerEventData ped)
    {
        ClickOnDropDownContent();
    }
}
