/*
 * Drives a panel-based wizard. The user picks a product, then a material for each component, a
 * sourcing country for each material and a manufacturing region, and then views impact charts.
 * Panels are swapped by parking the current one far off-screen and setting the next one's anchored
 * position to zero; currentPanel records which is shown, and panelTitle's text doubles as the flag
 * for the lowest-impact comparison mode. Each selection step fills a content object with
 * instantiated dropdown section and option prefabs that point back into the product data held by
 * datasManager. Results come from ChartsHandler and UpdateResultsChoicePanel, which show either
 * the user's product or chartsHandler.bestChoice, while a four-flag state machine lets choices be
 * revised from the results screen and Update handles intro swipes and a three-second splash.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NavigationScript : MonoBehaviour {
    /// <summary>
    /// Holds the product list and the shared selectedProduct; every selection step reads it and the
    /// home button resets and clears it.
    /// </summary>
    [SerializeField] public DatasManagerScript datasManager;
    [SerializeField] public BestChoiceManagerScript bestChoiceManager;
    /// <summary>
    /// Intro tutorial container; ClickOnSliderCircle keeps only its "FootSlider", "Title" and one
    /// "Tuto" child active, and Update reads swipes only while it is active.
    /// </summary>
    [SerializeField] GameObject getStartedSlider;
    /// <summary>
    /// Parent of the page-indicator toggles; the child order is the page index used by the swipe
    /// handling in Update, whose wrap-around assumes indices 0 to 3.
    /// </summary>
    [SerializeField] GameObject footSlider;
    [SerializeField] GameObject splashScreen;
    [SerializeField] GameObject productSelectionPanel;
    [SerializeField] GameObject materialSelectionPanel;
    [SerializeField] GameObject materialContent;
    [SerializeField] GameObject materialScrollView;
    [SerializeField] public GameObject materialSelectionOkButton;
    [SerializeField] GameObject jacketImage;
    [SerializeField] GameObject shoeImage;
    [SerializeField] GameObject ringImage;
    [SerializeField] GameObject handbagImage;
    [SerializeField] GameObject productSampleMaterialChoice;
    [SerializeField] GameObject productSampleManufChoice;
    [SerializeField] GameObject materialCountrySelectionPanel;
    [SerializeField] GameObject materialCountryContent;
    [SerializeField] public GameObject materialCountrySelectionOkButton;
    [SerializeField] public WPMF.WorldMap2D countrySelectionMap;
    [SerializeField] public MapsManagerScript countryMapScript;
    [SerializeField] GameObject manufacturingPlaceSelectionPanel;
    [SerializeField] GameObject manufacturingRegionContent;
    [SerializeField] public GameObject manufacturingRegionSelectionOkButton;
    [SerializeField] public WPMF.WorldMap2D regionSelectionMap;
    [SerializeField] public MapsManagerScript regionMapScript;
    [SerializeField] GameObject resultsPanel;
    /// <summary>
    /// Computes the data for each result tab and holds bestChoice, which UpdateResultsChoicePanel
    /// reads to pick the product it displays.
    /// </summary>
    [SerializeField] ChartsHandler chartsHandler;
    [SerializeField] GameObject globalImpactPanel;
    [SerializeField] GameObject impactPerTierPanel;
    [SerializeField] GameObject globalImpactPerTierPanel;
    [SerializeField] GameObject tiersImpactDetailPanel;
    [SerializeField] GameObject globalImpactButton;
    [SerializeField] GameObject impactPerTierButton;
    [SerializeField] GameObject globalImpactPerTierButton;
    [SerializeField] GameObject tiersImpactDetailButton;
    [SerializeField] Image productIcon;
    [SerializeField] Image mat1Icon;
    [SerializeField] Image mat2Icon;
    [SerializeField] Image mat3Icon;
    [SerializeField] Image mat4Icon;
    [SerializeField] Text mat1Country;
    [SerializeField] Text mat2Country;
    [SerializeField] Text mat3Country;
    [SerializeField] Text mat4Country;
    [SerializeField] Text manufCountry;
    [SerializeField] Text bigPrice;
    [SerializeField] Text bigPrice2;

    /// <summary>
    /// Revise-choices state machine: changingChoices says the change panel is open, and exactly one
    /// of the other three flags names the current step, starting with materials;
    /// ClickResultNextButton advances it and ClickResultCancelButton resets it.
    /// </summary>
    bool changingChoices=false;
    bool changingMaterials=true;
    bool changingCountries=false;
    bool changingManufPlace=false;
    [SerializeField] GameObject choicesChangePanel;
    [SerializeField] GameObject resultsContentPanel;
    /// <summary>
    /// Shows the name of the current revise step: materials, sourcing countries or manufacturing
    /// places.
    /// </summary>
    [SerializeField] Text resultChangeTitleText;
    /// <summary>
    /// Besides being the header, its text is compared with "LOWEST IMPACT OPTIONS" in several
    /// methods to decide whether best-choice mode is on, so that exact string must match everywhere
    /// it is set or tested.
    /// </summary>
    [SerializeField] Text panelTitle;
    [SerializeField] public GameObject resultChangeNextButton;

    [SerializeField] GameObject detailPanel;
    [SerializeField] Text productName;
    [SerializeField] Text manufPlace;
    /// <summary>
    /// Row prefab for the results detail list; it needs three Text children, for component,
    /// material and country in that order.
    /// </summary>
    [SerializeField] GameObject matDetailPrefab;
    [SerializeField] Transform matParent;
    [SerializeField] GameObject resultEditButton;

    [SerializeField] GameObject buttonStar;
    [SerializeField] GameObject buttonSwitch;
    [SerializeField] GameObject bestchoiceMark;
    [SerializeField] GameObject bestchoiceMark2;
    [SerializeField] GameObject homeButton;

    [SerializeField] GameObject sandwichMenu;
    [SerializeField] GameObject legalNotesPanel;
    [SerializeField] GameObject captionPanel;
    [SerializeField] GameObject methodologyPanel;

    /// <summary>
    /// Panel currently on screen; it stays null until ClickOnGetStarted runs, and the home and
    /// validate handlers do nothing while it is null.
    /// </summary>
    GameObject currentPanel;
    [SerializeField] Text titleChart;

    /// <summary>
    /// Cached in Start and used by the home button to reset the material scroll view's top offset.
    /// </summary>
    RectTransform materialScrollViewRT;

    /// <summary>
    /// Seconds accumulated since the first Update. Zero means the splash has not been shown yet.
    /// Once the value reaches 3 the splash is hidden, and it is never shown again because the value
    /// never returns to zero.
    /// </summary>
    float startDeltaTime = 0;
    /// <summary>
    /// True while the splash timer is counting.
    /// </summary>
    bool splashScreenDisplayed = false;

    // Use this for initialization
    void Start () {
        // Must be cached before the home button can run, because ClickOnHomeButton uses it without
        // a check.
        materialScrollViewRT = materialScrollView.transform as RectTransform;

        // GameObject.Find returns only active objects named "1", so the first indicator toggle
        // must be active at startup. Its page is shown first, then isOn is set so the toggle's
        // state matches the page.
        var firstCircle = GameObject.Find("1");
        ClickOnSliderCircle(firstCircle.GetComponent<Toggle>());
        firstCircle.GetComponent<Toggle>().isOn = true;
    }

    // Update is called once per frame
    void Update () {
        // Swipes change the intro page only while the slider is visible.
        if (getStartedSlider.activeSelf)
        {
            // Swiping right steps back one page. The target is the index of the last toggle found
            // on, minus one. With toggle 0 on the target is -1, which wraps to 3; with toggle 2 on
            // it becomes 1. If no toggle is on, the preset 2 is used unchanged.
            if (SwipeManager.IsSwipingRight())
            {
                int currentTglNum = 2;
                List<Toggle> footSliderTgl= new List<Toggle>();
                foreach (Transform child in footSlider.transform)
                {
                    footSliderTgl.Add(child.gameObject.GetComponent<Toggle>());
                }
                
                for (int i = 0; i < footSliderTgl.Count; i++)
                {
                    if (footSliderTgl[i].isOn)
                    {
                        currentTglNum = i-1;
                    }
                }

                // Results above 3 become 1 and results below 0 become 3; with four toggles, only
                // the lower wrap can occur on this path.
                if (currentTglNum > 3)
                {
                    currentTglNum = 1;
                }
                else if (currentTglNum < 0)
                {
                    currentTglNum = 3;
                }
                // Shows the target page before marking its toggle on; the list index is used
                // directly, so every footSlider child must carry a Toggle.
                ClickOnSliderCircle(footSliderTgl[currentTglNum].GetComponent<Toggle>());
                footSliderTgl[currentTglNum].GetComponent<Toggle>().isOn = true;
            }

            // Swiping left steps forward: the on toggle's index plus one, with results past 3
            // wrapping to 0. Toggle 3 on gives 4 and then 0; toggle 1 on gives 2; no toggle on
            // keeps the preset 2.
            if (SwipeManager.IsSwipingLeft())
            {
                int currentTglNum = 2;
                List<Toggle> footSliderTgl = new List<Toggle>();
                foreach (Transform child in footSlider.transform)
                {
                    footSliderTgl.Add(child.gameObject.GetComponent<Toggle>());
                }
                
                for (int i = 0; i < footSliderTgl.Count; i++)
                {
                    if (footSliderTgl[i].isOn)
                    {
                        currentTglNum = i+1;
                    }
                }

                if (currentTglNum > 3)
                {
                    currentTglNum = 0;
                }
                else if (currentTglNum < 0)
                {
                    currentTglNum = 3;
                }
                ClickOnSliderCircle(footSliderTgl[currentTglNum].GetComponent<Toggle>());
                footSliderTgl[currentTglNum].GetComponent<Toggle>().isOn = true;
            }


        }

        // On the first frame the timer is still zero, so the splash is shown and timing starts.
        // That frame adds deltaTime twice, here and in the next block. If deltaTime were zero, the
        // timer would stay zero and this branch would simply run again next frame.
        if(startDeltaTime == 0)
        {
            splashScreen.SetActive(true);
            startDeltaTime += Time.deltaTime;
            splashScreenDisplayed = true;
        }
        if (splashScreenDisplayed)
        {
            startDeltaTime += Time.deltaTime;
        }
        // After about three seconds of accumulated frame time the splash is hidden and counting
        // stops. The timer stays at or above 3, so this check keeps the splash hidden on every
        // later frame.
        if (startDeltaTime >= 3)
        {
            splashScreen.SetActive(false);
            splashScreenDisplayed = false;
        }
    }

    /// <summary>
    /// Coroutine form of the three-second splash: shows it, waits three seconds of scaled time,
    /// then hides it. It has an effect only when started with StartCoroutine.
    /// </summary>
    IEnumerator SplashScreen()
    {
        splashScreen.SetActive(true);

        yield return new WaitForSeconds(3);

        splashScreen.SetActive(false);
    }

    /// <summary>
    /// Leaves the intro and sets the product panel as current, so the home and validate handlers no
    /// longer return early.
    /// </summary>
    public void ClickOnGetStarted()
    {
        getStartedSlider.SetActive(false);
        currentPanel = productSelectionPanel;
        panelTitle.text = "SELECT A PRODUCT";
    }

    /// <summary>
    /// Starts the flow for the product named "Ring": stores it as the selected product and builds
    /// one dropdown section per component. Single throws unless exactly one product has that name.
    /// The jacket, handbag and shoe handlers repeat these steps with a different name and image.
    /// </summary>
    public void ClickOnRing()
    {
        Product product = datasManager.productsList.Single(x => x.name == "Ring");
        datasManager.selectedProduct = product;

        foreach (var productComponent in product.components)
        {
            // The header label is the Text on the second child of its first child, so the prefab
            // must keep that layout.
            GameObject dropDownComponent = Instantiate(Resources.Load("Selection/DropDownSection")) as GameObject; //materials
            dropDownComponent.transform.SetParent(materialContent.transform, false);
            dropDownComponent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "<b>" + productComponent.name + " :</b>";

            // Options are added under the same content parent, right after their header, and start
            // hidden; the header keeps a list of them for showing and hiding. The header's
            // productComponent is set on each option, so a component with no materials leaves it
            // unset.
            foreach (var material in productComponent.materials)
            {
                GameObject dropDownContent = Instantiate(Resources.Load("Selection/DropDownContent")) as GameObject;
                dropDownContent.transform.SetParent(materialContent.transform, false);
                dropDownComponent.GetComponent<DropDownSectionScript>().dropDownContents.Add(dropDownContent);
                dropDownComponent.GetComponent<DropDownSectionScript>().productComponent = productComponent;
                dropDownContent.GetComponent<DropDownContentScript>().dropDownSection = dropDownComponent;
                dropDownContent.GetComponent<DropDownContentScript>().material = material;
                // materialChoice marks the kind of choice this option carries; the later steps set
                // materialCountryChoice or manufacturingRegionChoice instead.
                dropDownContent.GetComponent<DropDownContentScript>().materialChoice = true;
                dropDownContent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = material.name;
                dropDownContent.SetActive(false);
            }
        }
        // Exactly one product illustration stays visible on the material panel.
        jacketImage.SetActive(false);
        ringImage.SetActive(true);
        handbagImage.SetActive(false);
        shoeImage.SetActive(false);

        // A zero-duration DOTween move parks the product panel far off-screen instead of
        // deactivating it; zeroing the material panel's anchored position brings that panel into
        // view. Every panel switch in this class uses this pair.
        productSelectionPanel.transform.DOLocalMove(new Vector3(10000, 10000, 10000), 0, false);
        materialSelectionPanel.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

        homeButton.SetActive(true);
        currentPanel = materialSelectionPanel;
        panelTitle.text = "WHAT MATERIALS IS IT MADE OF ? ";
    }

    /// <summary>
    /// Same steps as ClickOnRing for the product named "Jacket", showing only the jacket image; the
    /// data must contain exactly one product with that name.
    /// </summary>
    public void ClickOnApparel()
    {
        Product product = datasManager.productsList.Single(x => x.name == "Jacket");
        datasManager.selectedProduct = product;

        foreach (var productComponent in product.components)
        {
            GameObject dropDownComponent = Instantiate(Resources.Load("Selection/DropDownSection")) as GameObject; //materials
            dropDownComponent.transform.SetParent(materialContent.transform, false);
            dropDownComponent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "<b>" + productComponent.name + " :</b>";

            foreach (var material in productComponent.materials)
            {
                GameObject dropDownContent = Instantiate(Resources.Load("Selection/DropDownContent")) as GameObject;
                dropDownContent.transform.SetParent(materialContent.transform, false);
                dropDownComponent.GetComponent<DropDownSectionScript>().dropDownContents.Add(dropDownContent);
                dropDownComponent.GetComponent<DropDownSectionScript>().productComponent = productComponent;
                dropDownContent.GetComponent<DropDownContentScript>().dropDownSection = dropDownComponent;
                dropDownContent.GetComponent<DropDownContentScript>().material = material;
                dropDownContent.GetComponent<DropDownContentScript>().materialChoice = true;

                dropDownContent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = material.name;
                dropDownContent.SetActive(false);
            }
        }

        jacketImage.SetActive(true);
        ringImage.SetActive(false);
        handbagImage.SetActive(false);
        shoeImage.SetActive(false);

        productSelectionPanel.transform.DOLocalMove(new Vector3(10000, 10000, 10000), 0, false);
        materialSelectionPanel.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

        homeButton.SetActive(true);
        currentPanel = materialSelectionPanel;
        panelTitle.text = "WHAT MATERIALS IS IT MADE OF ? ";
    }

    /// <summary>
    /// Same steps as ClickOnRing for the product named "Handbag", showing only the handbag image.
    /// </summary>
    public void ClickOnHandBag()
    {
        Product product = datasManager.productsList.Single(x => x.name == "Handbag");
        datasManager.selectedProduct = product;

        foreach (var productComponent in product.components)
        {
            GameObject dropDownComponent = Instantiate(Resources.Load("Selection/DropDownSection")) as GameObject; //materials
            dropDownComponent.transform.SetParent(materialContent.transform, false);
            dropDownComponent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "<b>" + productComponent.name + " :</b>";

            foreach (var material in productComponent.materials)
            {
                GameObject dropDownContent = Instantiate(Resources.Load("Selection/DropDownContent")) as GameObject;
                dropDownContent.transform.SetParent(materialContent.transform, false);
                dropDownComponent.GetComponent<DropDownSectionScript>().dropDownContents.Add(dropDownContent);
                dropDownComponent.GetComponent<DropDownSectionScript>().productComponent = productComponent;
                dropDownContent.GetComponent<DropDownContentScript>().dropDownSection = dropDownComponent;
                dropDownContent.GetComponent<DropDownContentScript>().material = material;
                dropDownContent.GetComponent<DropDownContentScript>().materialChoice = true;
                dropDownContent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = material.name;
                dropDownContent.SetActive(false);
            }
        }
        jacketImage.SetActive(false);
        ringImage.SetActive(false);
        handbagImage.SetActive(true);
        shoeImage.SetActive(false);

        productSelectionPanel.transform.DOLocalMove(new Vector3(10000, 10000, 10000), 0, false);
        materialSelectionPanel.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

        homeButton.SetActive(true);
        currentPanel = materialSelectionPanel;
        panelTitle.text = "WHAT MATERIALS IS IT MADE OF ? ";
    }

    /// <summary>
    /// Same steps as ClickOnRing for the product named "Shoe", showing only the shoe image.
    /// </summary>
    public void ClickOnShoe()
    {
        Product product = datasManager.productsList.Single(x => x.name == "Shoe");
        datasManager.selectedProduct = product;

        foreach (var productComponent in product.components)
        {
            GameObject dropDownComponent = Instantiate(Resources.Load("Selection/DropDownSection")) as GameObject; //materials
            dropDownComponent.transform.SetParent(materialContent.transform, false);
            dropDownComponent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "<b>" + productComponent.name + " :</b>";

            foreach (var material in productComponent.materials)
            {
                GameObject dropDownContent = Instantiate(Resources.Load("Selection/DropDownContent")) as GameObject;
                dropDownContent.transform.SetParent(materialContent.transform, false);
                dropDownComponent.GetComponent<DropDownSectionScript>().dropDownContents.Add(dropDownContent);
                dropDownComponent.GetComponent<DropDownSectionScript>().productComponent = productComponent;
                dropDownContent.GetComponent<DropDownContentScript>().dropDownSection = dropDownComponent;
                dropDownContent.GetComponent<DropDownContentScript>().material = material;
                dropDownContent.GetComponent<DropDownContentScript>().materialChoice = true;
                dropDownContent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = material.name;
                dropDownContent.SetActive(false);
            }
        }
        jacketImage.SetActive(false);
        ringImage.SetActive(false);
        handbagImage.SetActive(false);
        shoeImage.SetActive(true);

        productSelectionPanel.transform.DOLocalMove(new Vector3(10000, 10000, 10000), 0, false);
        materialSelectionPanel.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

        homeButton.SetActive(true);
        currentPanel = materialSelectionPanel;
        panelTitle.text = "WHAT MATERIALS IS IT MADE OF ? ";
    }

    /// <summary>
    /// Returns to product selection and undoes everything built since then: the three option
    /// containers, both map selections, the scroll offset, the OK buttons, the product's choices
    /// and best-choice mode.
    /// </summary>
    public void ClickOnHomeButton()
    {
        if (currentPanel != null)
        {
            // Destroy is deferred to the end of the frame, so no child is removed while these
            // loops walk the transforms.
            foreach (Transform child in materialContent.transform)
            {
                Destroy(child.gameObject);
            }
            foreach (Transform child in manufacturingRegionContent.transform)
            {
                Destroy(child.gameObject);
            }
            foreach (Transform child in materialCountryContent.transform)
            {
                Destroy(child.gameObject);
            }
            countryMapScript.ReinitMap();
            regionMapScript.ReinitMap();

            // Sets the scroll view's top offset back to 0 and keeps its right offset.
            materialScrollViewRT.offsetMax = new Vector2(materialScrollViewRT.offsetMax.x, 0);

            currentPanel.transform.DOLocalMove(new Vector3(10000, 10000, 10000), 0, false);

            productSelectionPanel.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

            materialSelectionOkButton.SetActive(false);
            materialCountrySelectionOkButton.SetActive(false);
            manufacturingRegionSelectionOkButton.SetActive(false);

            homeButton.SetActive(false);

            // The product object comes from productsList and is reused on the next visit, so
            // reInit resets its stored choices before the reference is dropped.
            datasManager.selectedProduct.reInit();
            datasManager.selectedProduct = null;

            // Leaves best-choice mode: the star shows again, bestChoice is cleared so results use
            // the user's product, and the price texts return to black.
            buttonStar.SetActive(true);
            buttonSwitch.SetActive(false);
            chartsHandler.bestChoice = null;

            bigPrice.color = Color.black;
            bigPrice2.color = Color.black;

            panelTitle.text = "SELECT A PRODUCT";
        }
    }

    /// <summary>
    /// Moves from materials to sourcing countries. Each component's selectedMaterial must be set
    /// before this runs, because its productionCountries list supplies the options.
    /// </summary>
    public void ClickValidateMaterialsChoice()
    {
        if (currentPanel != null)
        {
            currentPanel.transform.DOLocalMove(new Vector3(10000, 10000, 10000), 0, false);

            materialCountrySelectionPanel.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

            foreach (var productComponent in datasManager.selectedProduct.components)
            {
                GameObject dropDownComponent = Instantiate(Resources.Load("Selection/DropDownSection")) as GameObject; //materials
                dropDownComponent.transform.SetParent(materialCountryContent.transform, false);
                dropDownComponent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "<b>" + productComponent.name + " :</b>";

                foreach (var productionCountry in productComponent.selectedMaterial.productionCountries)
                {
                    GameObject dropDownContent = Instantiate(Resources.Load("Selection/DropDownContent")) as GameObject;
                    dropDownContent.transform.SetParent(materialCountryContent.transform, false);
                    dropDownComponent.GetComponent<DropDownSectionScript>().dropDownContents.Add(dropDownContent);
                    dropDownComponent.GetComponent<DropDownSectionScript>().productComponent = productComponent;
                    dropDownContent.GetComponent<DropDownContentScript>().dropDownSection = dropDownComponent;
                    // Each country option carries both the component's chosen material and one of
                    // its production countries.
                    dropDownContent.GetComponent<DropDownContentScript>().material = productComponent.selectedMaterial;
                    dropDownContent.GetComponent<DropDownContentScript>().materialCountry = productionCountry;
                    dropDownContent.GetComponent<DropDownContentScript>().materialCountryChoice = true;
                    dropDownContent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = productionCountry.name;
                    dropDownContent.SetActive(false);
                }
            }
            currentPanel = materialCountrySelectionPanel;
            panelTitle.text = "WHERE ARE THE MATERIALS FROM ?";

            Product product = datasManager.selectedProduct;
            // The sprite path is the lowercased product name with spaces removed, so "Handbag"
            // gives "Images/list/list_handbag". Resources.Load returns null for a missing sprite,
            // which leaves the image blank.
            productSampleMaterialChoice.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/list/list_" + product.name.ToLower().Replace(" ", string.Empty));
        }
    }

    /// <summary>
    /// Moves to the manufacturing step with a single section that lists the product's
    /// manufacturingRegions. Unlike the component sections, this header's productComponent is never
    /// set.
    /// </summary>
    public void ClickValidateMaterialsCountriesChoice()
    {
        if (currentPanel != null)
        {
            currentPanel.transform.DOLocalMove(new Vector3(10000, 10000, 10000), 0, false);

            manufacturingPlaceSelectionPanel.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

            GameObject dropDownComponent = Instantiate(Resources.Load("Selection/DropDownSection")) as GameObject;
            dropDownComponent.transform.SetParent(manufacturingRegionContent.transform, false);
            dropDownComponent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "<b>Manufacturing Region :</b>";

            foreach (var manufacturingRegion in datasManager.selectedProduct.manufacturingRegions)
            {
                GameObject dropDownContent = Instantiate(Resources.Load("Selection/DropDownContent")) as GameObject;
                dropDownContent.transform.SetParent(manufacturingRegionContent.transform, false);
                dropDownComponent.GetComponent<DropDownSectionScript>().dropDownContents.Add(dropDownContent);
                dropDownContent.GetComponent<DropDownContentScript>().dropDownSection = dropDownComponent;
                dropDownContent.GetComponent<DropDownContentScript>().manufacturingRegion = manufacturingRegion;
                dropDownContent.GetComponent<DropDownContentScript>().manufacturingRegionChoice = true;
                dropDownContent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = manufacturingRegion.name;
                dropDownContent.SetActive(false);
            }
            currentPanel = manufacturingPlaceSelectionPanel;
            panelTitle.text = "WHERE IS THE PRODUCT MADE ? ";

            Product product = datasManager.selectedProduct;
            // Uses the same image path rule as the sourcing-country step.
            productSampleManufChoice.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/list/list_" + product.name.ToLower().Replace(" ", string.Empty));
        }
    }

    /// <summary>
    /// Opens the results. The title still holds the previous step's text while
    /// UpdateResultsChoicePanel runs, so the comparison branch is skipped. It is set to RESULTS
    /// before ClickGlobalImpactButton, so the best-choice mark stays hidden.
    /// </summary>
    public void ClickValidateManufacturingCountry()
    {
        if (currentPanel != null)
        {
            currentPanel.transform.DOLocalMove(new Vector3(10000, 10000, 10000), 0, false);

            resultsPanel.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            // A zero sizeDelta makes the rect exactly the size of the area between its anchors.
            resultsPanel.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

            chartsHandler.computeGlobalImpactPieDatas();

            UpdateResultsChoicePanel();

            currentPanel = resultsPanel;
            panelTitle.text = "RESULTS";

            // Shows the global-impact tab, which computes the same pie data once more.
            ClickGlobalImpactButton();
        }
    }

    /// <summary>
    /// After any tab click, exactly one of the four result panels is active and its chart data is
    /// recomputed. This tab also shows its best-choice mark only while the title is "LOWEST IMPACT
    /// OPTIONS".
    /// </summary>
    public void ClickGlobalImpactButton()
    {
        globalImpactPanel.SetActive(true);
        impactPerTierPanel.SetActive(false);
        globalImpactPerTierPanel.SetActive(false);
        tiersImpactDetailPanel.SetActive(false);

        chartsHandler.computeGlobalImpactPieDatas();

        if (panelTitle.text == "LOWEST IMPACT OPTIONS")
        {
            bestchoiceMark.SetActive(true);
        }
        else
        {
            bestchoiceMark.SetActive(false);
        }
    }

    /// <summary>
    /// Per-tier bar chart tab; it does not touch either best-choice mark.
    /// </summary>
    public void ClickImpactPerTierButton()
    {
        globalImpactPanel.SetActive(false);
        impactPerTierPanel.SetActive(true);
        globalImpactPerTierPanel.SetActive(false);
        tiersImpactDetailPanel.SetActive(false);

        chartsHandler.computeImpactPerTierBarsDatas();
    }

    /// <summary>
    /// Per-tier pie tab; its own mark follows the same title test as the global tab.
    /// </summary>
    public void ClickGlobalImpactPerTierButton()
    {
        globalImpactPanel.SetActive(false);
        impactPerTierPanel.SetActive(false);
        globalImpactPerTierPanel.SetActive(true);
        tiersImpactDetailPanel.SetActive(false);

        chartsHandler.computeGlobalImpactPerTierPieDatas();

        if (panelTitle.text == "LOWEST IMPACT OPTIONS")
        {
            bestchoiceMark2.SetActive(true);
        }
        else
        {
            bestchoiceMark2.SetActive(false);
        }
    }

    /// <summary>
    /// Detail bars tab; it does not touch either best-choice mark.
    /// </summary>
    public void ClickTierImpactDetailButton()
    {
        globalImpactPanel.SetActive(false);
        impactPerTierPanel.SetActive(false);
        globalImpactPerTierPanel.SetActive(false);
        tiersImpactDetailPanel.SetActive(true);
        chartsHandler.computeTierImpactDetailBarsDatas();
    }

    /// <summary>
    /// Fills the results summary: product icon, up to four material icons with country codes, the
    /// manufacturing region code and the detail list. In best-choice mode it also tints each slot
    /// whose best-choice value differs from the user's own pick.
    /// </summary>
    public void UpdateResultsChoicePanel()
    {
        // Icons start with a light grey tint, 224 of 255 on each channel, which the comparison
        // below may override.
        Color backIconColor = new Color(224f / 255f, 224f / 255f, 224f / 255f);
        mat1Icon.color = backIconColor;
        mat2Icon.color = backIconColor;
        mat3Icon.color = backIconColor;
        mat4Icon.color = backIconColor;

        Product product = datasManager.selectedProduct;

        string userMat1 = string.Empty;
        string userMat2 = string.Empty;
        string userMat3 = string.Empty;
        string userMat4 = string.Empty;

        string userMat1Country = string.Empty;
        string userMat2Country = string.Empty;
        string userMat3Country = string.Empty;
        string userMat4Country = string.Empty;
        string userManuf = string.Empty;

        // In best-choice mode the user's own names are captured from datasManager.selectedProduct
        // before product can switch to the best choice. Only the first four components are
        // recorded; later ones fall to default.
        if (panelTitle.text == "LOWEST IMPACT OPTIONS")
        {
            int compCount = 1;
            userManuf = product.selectedManufacturingRegion.name;
            foreach (var component in product.components)
            {
                switch (compCount)
                {
                    case 1:
                        userMat1 = component.selectedMaterial.name;
                        userMat1Country = component.selectedMaterial.selectedCountry.name;
                        break;
                    case 2:
                        userMat2 = component.selectedMaterial.name;
                        userMat2Country = component.selectedMaterial.selectedCountry.name;
                        break;
                    case 3:
                        userMat3 = component.selectedMaterial.name;
                        userMat3Country = component.selectedMaterial.selectedCountry.name;
                        break;
                    case 4:
                        userMat4 = component.selectedMaterial.name;
                        userMat4Country = component.selectedMaterial.selectedCountry.name;
                        break;
                    default:
                        break;
                }
                compCount++;
            }
        }
        
        // bestChoice is set by the star button and cleared by the home and switch buttons; it
        // decides which product is displayed.
        if (chartsHandler.bestChoice != null)
        {
            product = chartsHandler.bestChoice;
        }
        else
        {
            product = datasManager.selectedProduct;
        }

        // Here the name is only trimmed and lowercased, so inner spaces stay in the path, unlike
        // the selection steps, which strip them.
        string iconName = "Images/list/list_" + product.name.Trim().ToLower();
        productIcon.sprite = Resources.Load<Sprite>(iconName);

        // Slots are emptied first, so a product with fewer than four components leaves its extra
        // slots blank.
        mat1Icon.sprite = null;
        mat2Icon.sprite = null;
        mat3Icon.sprite = null;
        mat4Icon.sprite = null;

        mat1Country.text = string.Empty;
        mat2Country.text = string.Empty;
        mat3Country.text = string.Empty;
        mat4Country.text = string.Empty;

        string matName1 = string.Empty;
        string matName2 = string.Empty;
        string matName3 = string.Empty;
        string matName4 = string.Empty;

        string matCountryName1 = string.Empty;
        string matCountryName2 = string.Empty;
        string matCountryName3 = string.Empty;
        string matCountryName4 = string.Empty;

        string manufCountryName = string.Empty;

        int componentCount = 1;
        foreach (var component in product.components)
        {
            // Icon name: the trimmed, lowercased material name with "(solid)", spaces, "-" and
            // "(abs)" removed, in that order, plus "b". "Gold (solid)" becomes "gold " and then
            // "gold", giving goldb. "Plastic (ABS)" becomes "plastic(abs)" after spaces go, then
            // "plastic", giving plasticb.
            string iconNoir = "Images/icons/black/" + component.selectedMaterial.name.Trim().ToLower()
                .Replace("(solid)", string.Empty).Replace(" ", string.Empty).Replace("-",string.Empty).Replace("(abs)", string.Empty) + "b";

            // Set on each pass to the same value, so it is filled only when the product has at
            // least one component.
            manufCountryName = product.selectedManufacturingRegion.name;
            manufCountry.color = Color.black;
            switch (componentCount)
            {
                case 1:
                    mat1Icon.sprite = Resources.Load<Sprite>(iconNoir);
                    // Codes come from datasManager.GiveCountryCode for the country name,
                    // upper-cased and wrapped in rich-text bold tags.
                    mat1Country.text = "<b>" + datasManager.GiveCountryCode(component.selectedMaterial.selectedCountry.name).ToUpper() + "</b>";
                    matName1 = component.selectedMaterial.name;
                    matCountryName1 = component.selectedMaterial.selectedCountry.name;
                    mat1Country.color = Color.black;
                    break;
                case 2:
                    mat2Icon.sprite = Resources.Load<Sprite>(iconNoir);
                    mat2Country.text = "<b>" + datasManager.GiveCountryCode(component.selectedMaterial.selectedCountry.name).ToUpper() + "</b>";
                    matName2 = component.selectedMaterial.name;
                    matCountryName2 = component.selectedMaterial.selectedCountry.name;
                    mat2Country.color = Color.black;
                    break;
                case 3:
                    mat3Icon.sprite = Resources.Load<Sprite>(iconNoir);
                    mat3Country.text = "<b>" + datasManager.GiveCountryCode(component.selectedMaterial.selectedCountry.name).ToUpper() + "</b>";
                    matName3 = component.selectedMaterial.name;
                    matCountryName3 = component.selectedMaterial.selectedCountry.name;
                    mat3Country.color = Color.black;
                    break;
                case 4:
                    mat4Icon.sprite = Resources.Load<Sprite>(iconNoir);
                    mat4Country.text = "<b>" + datasManager.GiveCountryCode(component.selectedMaterial.selectedCountry.name).ToUpper() + "</b>";
                    matName4 = component.selectedMaterial.name;
                    matCountryName4 = component.selectedMaterial.selectedCountry.name;
                    mat4Country.color = Color.black;
                    break;
                default:
                    break;
            }
            componentCount++;
        }

        // Slots are compared by name only. A material that differs from the user's gets the white
        // icon variant (suffix "w") tinted with the accent colour 185, 154, 112. A country that
        // differs tints only its code text.
        if (panelTitle.text == "LOWEST IMPACT OPTIONS")
        {
            Debug.Log(matName1 + " " + userMat1);
            int numComp = 1;
            foreach (var component in product.components)
            {
                string iconWh = "Images/icons/white/" + component.selectedMaterial.name.Trim().ToLower()
                .Replace("(solid)", string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty).Replace("(abs)", string.Empty) + "w";

                Color color = new Color(185f / 255f, 154f / 255f, 112f / 255f);
                // This region check sits inside the loop, so it runs once per component with the
                // same result each time.
                if (manufCountryName != userManuf)
                {
                    manufCountry.color = color;
                }
                switch (numComp)
                {
                    case 1:
                        if (matName1 != userMat1)
                        {
                            mat1Icon.sprite = Resources.Load<Sprite>(iconWh);
                            mat1Icon.color = color;
                        }
                        if (matCountryName1 != userMat1Country)
                        {
                            mat1Country.color = color;
                        }
                        break;
                    case 2:
                        if (matName2 != userMat2)
                        {
                            mat2Icon.sprite = Resources.Load<Sprite>(iconWh);
                            mat2Icon.color = color;
                        }
                        if (matCountryName2 != userMat2Country)
                        {
                            mat2Country.color = color;
                        }
                        break;
                    case 3:
                        if (matName3 != userMat3)
                        {
                            mat3Icon.sprite = Resources.Load<Sprite>(iconWh);
                            mat3Icon.color = color;
                        }
                        if (matCountryName3 != userMat3Country)
                        {
                            mat3Country.color = color;
                        }
                        break;
                    case 4:
                        if (matName4 != userMat4)
                        {
                            mat4Icon.sprite = Resources.Load<Sprite>(iconWh);
                            mat4Icon.color = color;
                        }
                        if (matCountryName4 != userMat4Country)
                        {
                            mat4Country.color = color;
                        }
                        break;
                    default:
                        break;
                }
                numComp++;
            }
        }

        // The detail list covers every component, not just the first four, and is rebuilt from
        // scratch on each call.
        productName.text = product.name;
        manufPlace.text = product.selectedManufacturingRegion.name;

        foreach (Transform child in matParent)
        {
            Destroy(child.gameObject);
        }
        foreach (var component in product.components)
        {
            GameObject matDetail = Instantiate(matDetailPrefab);

            matDetail.transform.SetParent(matParent, false);

            matDetail.transform.GetChild(0).GetComponent<Text>().text = component.name;
            matDetail.transform.GetChild(1).GetComponent<Text>().text = component.selectedMaterial.name;
            matDetail.transform.GetChild(2).GetComponent<Text>().text = component.selectedMaterial.selectedCountry.name;
        }

        // The region code is the first two characters upper-cased, so "Europe" gives "EU".
        // Substring requires a name at least two characters long.
        manufCountry.text = "<b>" + product.selectedManufacturingRegion.name.Substring(0,2).ToUpper() + "</b>";
    }

    /// <summary>
    /// Enters best-choice mode. The title must be set before UpdateResultsChoicePanel, because that
    /// method and the tab handlers test it to run the comparison and show the marks.
    /// </summary>
    public void ClickOnStarButton()
    {
        buttonStar.SetActive(false);
        buttonSwitch.SetActive(true);

        // The best choice is computed from the user's current selection and stored on
        // chartsHandler, where UpdateResultsChoicePanel reads it.
        chartsHandler.bestChoice = bestChoiceManager.GetBestChoice(datasManager.selectedProduct);

        panelTitle.text = "LOWEST IMPACT OPTIONS";
        UpdateResultsChoicePanel();
        // All four chart datasets are recomputed, so every tab reflects the best choice, not just
        // the one on screen.
        chartsHandler.computeGlobalImpactPerTierPieDatas();
        chartsHandler.computeGlobalImpactPieDatas();
        chartsHandler.computeImpactPerTierBarsDatas();
        chartsHandler.computeTierImpactDetailBarsDatas();

        // The price texts take the same accent colour that flags changed choices.
        bigPrice.color = new Color(185f / 255f, 154f / 255f, 112f / 255f);
        bigPrice2.color = new Color(185f / 255f, 154f / 255f, 112f / 255f);

        ClickGlobalImpactButton();
        
    }

    /// <summary>
    /// Leaves best-choice mode. bestChoice is cleared before the update so the user's product is
    /// shown. The title still reads "LOWEST IMPACT OPTIONS" during that update, so the comparison
    /// runs against the same product and tints nothing. The title is reset before the global tab
    /// opens, so its mark hides.
    /// </summary>
    public void ClickOnSwitchButton()
    {
        buttonStar.SetActive(true);
        buttonSwitch.SetActive(false);

        chartsHandler.bestChoice = null;
        UpdateResultsChoicePanel();
        chartsHandler.computeGlobalImpactPerTierPieDatas();
        chartsHandler.computeGlobalImpactPieDatas();
        chartsHandler.computeImpactPerTierBarsDatas();
        chartsHandler.computeTierImpactDetailBarsDatas();

        bigPrice.color = Color.black;
        bigPrice2.color = Color.black;

        panelTitle.text = "RESULTS";
        ClickGlobalImpactButton();
    }

    /// <summary>
    /// Opens the change panel on the materials step; if the panel is already open, nothing is
    /// rebuilt. It uses the Result variants of the dropdown prefabs and their scripts, placed under
    /// resultsContentPanel.
    /// </summary>
    public void OpenChangeChoiceMenu()
    {
        if (!changingChoices)
        {
            changingChoices = true;
            choicesChangePanel.SetActive(true);
            resultChangeTitleText.text = "materials";

            foreach (var productComponent in datasManager.selectedProduct.components)
            {
                GameObject dropDownComponent = Instantiate(Resources.Load("Selection/DropDownSectionResult")) as GameObject; //materials
                dropDownComponent.transform.SetParent(resultsContentPanel.transform, false);
                dropDownComponent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "<b>" + productComponent.name + " :</b>";

                foreach (var material in productComponent.materials)
                {
                    GameObject dropDownContent = Instantiate(Resources.Load("Selection/DropDownContentResult")) as GameObject;
                    dropDownContent.transform.SetParent(resultsContentPanel.transform, false);
                    dropDownComponent.GetComponent<DropDownSectionResultScript>().dropDownContents.Add(dropDownContent);
                    dropDownComponent.GetComponent<DropDownSectionResultScript>().productComponent = productComponent;
                    dropDownContent.GetComponent<DropDownContentResultScript>().dropDownSection = dropDownComponent;
                    dropDownContent.GetComponent<DropDownContentResultScript>().material = material;
                    dropDownContent.GetComponent<DropDownContentResultScript>().materialChoice = true;
                    dropDownContent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = material.name;
                    dropDownContent.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Advances the change panel one step per call: materials to countries, countries to
    /// manufacturing region, and on the third call it commits. The previous step's rows are
    /// destroyed and the next button is hidden at the start of every call.
    /// </summary>
    public void ClickResultNextButton()
    {

        foreach (Transform child in resultsContentPanel.transform)
        {
            Destroy(child.gameObject);
        }
        resultChangeNextButton.SetActive(false);
        if (changingMaterials)
        {
            changingMaterials = false;
            changingCountries = true;

            // Country options come from each component's tempMaterial, so every component needs
            // one by the time the user presses next.
            foreach (var productComponent in datasManager.selectedProduct.components)
            {
                GameObject dropDownComponent = Instantiate(Resources.Load("Selection/DropDownSectionResult")) as GameObject; //materials
                dropDownComponent.transform.SetParent(resultsContentPanel.transform, false);
                dropDownComponent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "<b>" + productComponent.name + " :</b>";

                foreach (var productionCountry in productComponent.tempMaterial.productionCountries)
                {
                    GameObject dropDownContent = Instantiate(Resources.Load("Selection/DropDownContentResult")) as GameObject;
                    dropDownContent.transform.SetParent(resultsContentPanel.transform, false);
                    dropDownComponent.GetComponent<DropDownSectionResultScript>().dropDownContents.Add(dropDownContent);
                    dropDownComponent.GetComponent<DropDownSectionResultScript>().productComponent = productComponent;
                    dropDownContent.GetComponent<DropDownContentResultScript>().dropDownSection = dropDownComponent;
                    dropDownContent.GetComponent<DropDownContentResultScript>().material = productComponent.tempMaterial;
                    dropDownContent.GetComponent<DropDownContentResultScript>().materialCountry = productionCountry;
                    dropDownContent.GetComponent<DropDownContentResultScript>().materialCountryChoice = true;
                    dropDownContent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = productionCountry.name;
                    dropDownContent.SetActive(false);
                }
            }
            resultChangeTitleText.text = "sourcing countries";
        } else if (changingCountries)
        {
            changingCountries = false;
            changingManufPlace = true;

            // A single section lists all manufacturing regions of the selected product, built the
            // same way as the wizard's manufacturing step.
            GameObject dropDownComponent = Instantiate(Resources.Load("Selection/DropDownSectionResult")) as GameObject;
            dropDownComponent.transform.SetParent(resultsContentPanel.transform, false);
            dropDownComponent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "<b>Manufacturing Region :</b>";

            foreach (var manufacturingRegion in datasManager.selectedProduct.manufacturingRegions)
            {
                GameObject dropDownContent = Instantiate(Resources.Load("Selection/DropDownContentResult")) as GameObject;
                dropDownContent.transform.SetParent(resultsContentPanel.transform, false);
                dropDownComponent.GetComponent<DropDownSectionResultScript>().dropDownContents.Add(dropDownContent);
                dropDownContent.GetComponent<DropDownContentResultScript>().dropDownSection = dropDownComponent;
                dropDownContent.GetComponent<DropDownContentResultScript>().manufacturingRegion = manufacturingRegion;
                dropDownContent.GetComponent<DropDownContentResultScript>().manufacturingRegionChoice = true;
                dropDownContent.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = manufacturingRegion.name;
                dropDownContent.SetActive(false);
            }
            resultChangeTitleText.text = "manufacturing places";
        } else if (changingManufPlace)
        {
            // Commit step: the flags return to their starting state with materials first, and the
            // panel closes, so the next OpenChangeChoiceMenu starts over.
            changingManufPlace = false;
            changingMaterials = true;
            resultChangeTitleText.text = "materials";

            choicesChangePanel.SetActive(false);
            changingChoices = false;
            changingMaterials = true;
            changingCountries = false;
            changingManufPlace = false;

            // For each component, builds a Country from tempCountry as tempMaterial's
            // selectedCountry, builds a new PMaterial from tempMaterial as the selected material,
            // and gives that new object its own new Country from the same tempCountry.
            foreach (var component in datasManager.selectedProduct.components)
            {
                Debug.Log("Temp mat : " + component.tempMaterial.name);
                Debug.Log("Temp country : " + component.tempMaterial.tempCountry);
                component.tempMaterial.selectedCountry = new Country(component.tempMaterial.tempCountry);
                component.selectedMaterial = new PMaterial(component.tempMaterial);
                component.selectedMaterial.selectedCountry = new Country(component.tempMaterial.tempCountry);
            }

            // The region is built from tempManufacturingRegion in the same way.
            datasManager.selectedProduct.selectedManufacturingRegion = new Country(datasManager.selectedProduct.tempManufacturingRegion);

            // Only the pie data is recomputed here, before the summary refresh; the other tabs
            // recompute their data when they are opened.
            chartsHandler.computeGlobalImpactPieDatas();
            UpdateResultsChoicePanel();
        }
    }

    /// <summary>
    /// Closes the change panel and resets the step flags to materials. The committed selection and
    /// any temp values on the components are left untouched.
    /// </summary>
    public void ClickResultCancelButton()
    {
        foreach (Transform child in resultsContentPanel.transform)
        {
            Destroy(child.gameObject);
        }
        choicesChangePanel.SetActive(false);
        changingChoices = false;
        changingMaterials = true;
        changingCountries = false;
        changingManufPlace = false;
    }


    /// <summary>
    /// Generic show handler; the target object is supplied by the UI event binding.
    /// </summary>
    public void OnClickInfos(GameObject go)
    {
        go.SetActive(true);
    }

    /// <summary>
    /// Generic hide handler, the counterpart of OnClickInfos.
    /// </summary>
    public void OnClickCloseInfos(GameObject go)
    {
        go.SetActive(false);

    }


    /// <summary>
    /// Shows the tutorial page for the given toggle. A slider child stays active only if it is
    /// "FootSlider", "Title" or "Tuto" plus the toggle's object name, so a toggle named "3" shows
    /// "Tuto3" and hides the other pages.
    /// </summary>
    public void ClickOnSliderCircle(Toggle tgl)
    {
        Sprite imgOn = Resources.Load<Sprite>("Images/slider/diskSliderBlack");
        Sprite imgOff = Resources.Load<Sprite>("Images/slider/diskSliderGrey");

        foreach (Transform child in getStartedSlider.transform)
        {
            if (child.gameObject.name != "Tuto" + tgl.gameObject.name && child.gameObject.name != "FootSlider" && child.gameObject.name != "Title")
            {
                child.gameObject.SetActive(false);
            }
            else
            {
                child.gameObject.SetActive(true);
            }
        }

        // Every indicator is set to grey, then the chosen one to black; both sprites are reloaded
        // from Resources on each call.
        foreach (Transform child in footSlider.transform)
        {
            child.gameObject.GetComponent<Image>().sprite = imgOff;
        }
        tgl.gameObject.GetComponent<Image>().sprite = imgOn;
    }


    /// <summary>
    /// Opens the detail panel; the edit button follows the title test and is hidden while
    /// best-choice mode is on.
    /// </summary>
    public void ClickOnDisplayDetailInfosResults()
    {
        detailPanel.SetActive(true);
        if(panelTitle.text == "LOWEST IMPACT OPTIONS")
        {
            resultEditButton.SetActive(false);
        }
        else
        {
            resultEditButton.SetActive(true);
        }
        
    }

    public void ClickOnCloseDetailInfosResults()
    {
        detailPanel.SetActive(false);
    }

    /// <summary>
    /// Handles menu entries by button name. Every info panel is closed and the button's parent
    /// hidden first. "info0" reopens the intro slider, activating its child 0 and deactivating its
    /// child 3 by index; "info1" to "info3" open the legal notes, caption and methodology panels at
    /// the origin; any other name only closes things.
    /// </summary>
    public void MenuSandwichManager(Button button)
    {
        legalNotesPanel.SetActive(false);
        captionPanel.SetActive(false);
        methodologyPanel.SetActive(false);
        button.transform.parent.gameObject.SetActive(false);
        switch (button.name )
        {
            case "info0":
                getStartedSlider.SetActive(true);
                getStartedSlider.transform.GetChild(0).gameObject.SetActive(true);
                getStartedSlider.transform.GetChild(3).gameObject.SetActive(false);
                break;
            case "info1":
                legalNotesPanel.SetActive(true);
                legalNotesPanel.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                break;
            case "info2":
                captionPanel.SetActive(true);
                captionPanel.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                break;
            case "info3":
                methodologyPanel.SetActive(true);
                methodologyPanel.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Closes all three info panels; the menu itself is not touched.
    /// </summary>
    public void CloseMenuSandwichwindows()
    {
        legalNotesPanel.SetActive(false);
        captionPanel.SetActive(false);
        methodologyPanel.SetActive(false);
    }

    /// <summary>
    /// Opens a fixed external page in the system browser through Application.OpenURL.
    /// </summary>
    public void LearnMore()
    {
        Application.OpenURL("http://www.company.example/en/sustainability/whatisepl");
    }
}
