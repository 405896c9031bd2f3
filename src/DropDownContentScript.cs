/*
 * Handles a click on one option of a selection drop-down, records it as the product's selection,
 * and marks the choice on a world map. Its three Choice flags decide whether the option is a
 * material, a material's production country or the product's manufacturing region. A click writes
 * the option's label into the section header and toggles the section through
 * DropDownSectionScript. It then stores the value on the data objects reached through
 * NavigationScript and enables the step's OK button once every needed value is set. For countries
 * and regions it first clears the previous highlight and marker, then highlights the new area and
 * places a pin kept in the section's mapMarker.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class DropDownContentScript : MonoBehaviour, IPointerClickHandler {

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
    void Start () {
        navigationScript = GameObject.Find("Navigation").transform.GetComponent<NavigationScript>();

        if (materialChoice == true)
        {
            string materialNameSpriteFormat = material.name.Trim().ToLower().Replace("(solid)", string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty).Replace("(abs)", string.Empty);
            Sprite ico = Resources.Load<Sprite>("Images/icons/black/" + materialNameSpriteFormat + "b");
            this.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ico;
        }
        if(materialCountryChoice == true)
        {
            string materialNameSpriteFormat = material.name.Trim().ToLower().Replace("(solid)", string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty).Replace("(abs)", string.Empty);
            Sprite ico = Resources.Load<Sprite>("Images/icons/white/" + materialNameSpriteFormat + "w");
            this.dropDownSection.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = ico;
        }
        if(manufacturingRegionChoice == true)
        {
            this.dropDownSection.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/pin/pin_manufacturing");
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    public void ClickOnDropDownContent()
    {
        string content = this.transform.GetChild(0).GetChild(1).GetComponent<Text>().text;
        this.dropDownSection.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = content;
        this.dropDownSection.GetComponent<DropDownSectionScript>().ClickOnDropDownSection();

        //  checking for set stuff and switch section to ok button if is set
        if (materialChoice == true)     //  set material choice
        {
            // Stores the option's own PMaterial instance, so the country chosen later for it is
            // written onto that same data object.
            dropDownSection.GetComponent<DropDownSectionScript>().productComponent.selectedMaterial = this.material;
            string sprite_material_name_format = material.name.Trim().ToLower().Replace("(solid)", string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty).Replace("(abs)", string.Empty);
            Sprite ico = Resources.Load<Sprite>("Images/icons/white/"+ sprite_material_name_format + "w");
            this.dropDownSection.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = ico;

            //  checking if okbutton should be displayed
            bool okButton = true;
            foreach(ProductComponent pc in navigationScript.datasManager.selectedProduct.components)
            {
                if (pc.selectedMaterial == null)
                    okButton = false;
            }
            // Shown only when every component of the selected product has a material; one empty
            // component keeps it hidden.
            this.navigationScript.materialSelectionOkButton.SetActive(okButton);
        }
        if (materialCountryChoice == true)  //  set material country choice
        {
            DropDownSectionScript ddss = dropDownSection.GetComponent<DropDownSectionScript>();
            //  pour changer l'icone manuellement afin de gerer la couleur sous 
            Color couleurCouleOrigine = new Color(0.8627451f, 0.8627451f, 0.8627451f); ;
            Color couleurDefaultCountry = new Color(0.6862745f, 0.6862745f, 0.6862745f);
            float xPlus = 0.0f;
            // The previous choice for this material is undone first: its country returns to the
            // default grey and the old pin is destroyed, leaving one pin per section on the map.
            if (material.selectedCountry != null)
            {                
                this.navigationScript.countrySelectionMap.ToggleCountrySurface(material.selectedCountry.name, true, couleurDefaultCountry);
                GameObject.DestroyImmediate(ddss.mapMarker);
            }            
            // Counts the objects tagged "country" whose Text equals this country name.
            GameObject[] objects = GameObject.FindGameObjectsWithTag("country");
            int countryAlreadyInside = 0;
            //  check if the country is already in the collection of selected countries
            for (int i = 0; i < objects.Length; i++)
            {               
                if(objects[i].GetComponent<Text>().text == materialCountry.name)
                {
                    countryAlreadyInside++;
                    Debug.Log(countryAlreadyInside);
                }
            }
            // The offset comes from that count: 2 matches give 0.02, 3 give 0.04, and 4 or more
            // give 0.06. With 0 or 1 the pin stays at the country centre.
            if(countryAlreadyInside > 3)
            {
                xPlus = 0.06f;
            }else if (countryAlreadyInside > 2)
            {
                xPlus = 0.04f;
            }
            else if (countryAlreadyInside > 1)
            {
                xPlus = 0.02f;
            }
            WPMF.Country country = navigationScript.countryMapScript.GetCountryFromName(materialCountry.name);
            this.navigationScript.countrySelectionMap.ToggleCountrySurface(country.name, true, couleurCouleOrigine);
            //toggle marker
            GameObject mapMarker = Instantiate(Resources.Load("MapMarkers/MapMarker")) as GameObject;
            mapMarker.transform.SetParent(navigationScript.countrySelectionMap.transform, false);
            mapMarker.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/pin/pin_" + material.name.Trim().ToLower().Replace("(solid)", string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty).Replace("(abs)", string.Empty));
            // Stretches the marker's height by 1.37 and places it at the country centre plus the
            // offset, with z of -1 in the map's local space.
            mapMarker.transform.localScale = new Vector3(mapMarker.transform.localScale.x, mapMarker.transform.localScale.y * 1.37f, mapMarker.transform.localScale.z);
            mapMarker.transform.localPosition = new Vector3(country.center.x + xPlus, country.center.y, -1);
            ddss.mapMarker = mapMarker;
            // The marker is registered in the map script's mapMarkersList as well as in the
            // section's own reference.
            this.navigationScript.countryMapScript.mapMarkersList.Add(ddss.mapMarker);


            // Set after the previous-selection check above, which reads the old country before it
            // is replaced.
            this.material.selectedCountry = this.materialCountry;  //  set the selected material country
            //  checking if okbutton should be displayed
            bool okButton = true;
            // Reads pc.selectedMaterial directly, so every component is expected to have a
            // material by this step.
            foreach (ProductComponent pc in navigationScript.datasManager.selectedProduct.components)
            {
                if (pc.selectedMaterial.selectedCountry == null)
                    okButton = false;
            }
            this.navigationScript.materialCountrySelectionOkButton.SetActive(okButton);
        }
        if (manufacturingRegionChoice == true)
        {            
            DropDownSectionScript ddss = dropDownSection.GetComponent<DropDownSectionScript>();
            //  pour changer l'icone manuellement afin de gerer la couleur sous 
            Color couleurCouleOrigine = new Color(0.8627451f, 0.8627451f, 0.8627451f); ;
            Color couleurDefaultCountry = new Color(0.6862745f, 0.6862745f, 0.6862745f);


            //  delete selected Mark
            if (navigationScript.datasManager.selectedProduct.selectedManufacturingRegion != null)
            {
                this.navigationScript.regionSelectionMap.ToggleContinentSurface(navigationScript.datasManager.selectedProduct.selectedManufacturingRegion.name, true, couleurDefaultCountry);
                GameObject.DestroyImmediate(ddss.mapMarker);
            }
            WPMF.Country country = navigationScript.regionMapScript.GetCountryFromName(manufacturingRegion.name);
            // The pin is anchored on a single country: Italy's centre for "Europe" and China's
            // centre for any other region name.
            if (manufacturingRegion.name == "Europe")
                country = navigationScript.regionMapScript.GetCountryFromName("Italy");
            else
                country = navigationScript.regionMapScript.GetCountryFromName("China");
            this.navigationScript.regionSelectionMap.ToggleContinentSurface(manufacturingRegion.name, true, couleurCouleOrigine);
            GameObject mapMarker = Instantiate(Resources.Load("MapMarkers/MapMarker")) as GameObject;
            mapMarker.transform.SetParent(navigationScript.regionSelectionMap.transform, false);
            mapMarker.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/pin/pin_manufacturing");
            mapMarker.transform.localScale = new Vector3(mapMarker.transform.localScale.x, mapMarker.transform.localScale.y * 1.37f, mapMarker.transform.localScale.z);
            mapMarker.transform.localPosition = new Vector3(country.center.x, country.center.y, -1);
            ddss.mapMarker = mapMarker;
            this.navigationScript.regionMapScript.mapMarkersList.Add(ddss.mapMarker);

            navigationScript.datasManager.selectedProduct.selectedManufacturingRegion = this.manufacturingRegion;  //  set the selected product manyfacturing region
            //  checking if okbutton should be displayed
            this.navigationScript.manufacturingRegionSelectionOkButton.SetActive(true);
        }

    }
    public void OnPointerClick (PointerEventData ped)
    {
        ClickOnDropDownContent();
    }
    /// <summary>
    /// Re-applies the material's white icon to the section header for material-country options; it
    /// does nothing for the other kinds.
    /// </summary>
    public void IconOnDropDownSection()
    {
        if (materialCountryChoice == true)
        {
            string materialNameSpriteFormat = material.name.Trim().ToLower().Replace("(solid)", string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty).Replace("(abs)", string.Empty);
            Sprite ico = Resources.Load<Sprite>("Images/icons/white/" + materialNameSpriteFormat + "w");
            this.dropDownSection.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = ico;
        }
    }
}
