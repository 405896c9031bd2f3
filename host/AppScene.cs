/*
 * Builds, in code, the object tree of the app's one scene or of a DOTween example scene, then
 * hands the result to the engine. Build creates each GameObject through the small helpers at the
 * end of the class. It wires objects into the private fields of NavigationScript, ChartsHandler
 * and the other scripts with Set, which uses reflection. It registers the prefabs under Resources
 * paths. Panels that start hidden are either made inactive or parked at OffScreen. Every object is
 * created between Engine.NewScene and Engine.EndLoading.
 */
using System.Globalization;
using System.IO;
using System.Reflection;
using CP.ProChart;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WPMF;

/// <summary>
/// Builds the scenes and prefabs that Unity would load from its scene and prefab files: every
/// serialized field points at its object and every button calls its NavigationScript method.
/// </summary>
public static class AppScene
{
    /// <summary>
    /// Marks a root panel as hidden without deactivating it. Player.OffScreen compares each
    /// ancestor's localPosition with this exact value, so a panel placed here, and everything under
    /// it, is left out of the printed screen and of clicks. Any other position shows it again.
    /// </summary>
    public static readonly Vector3 OffScreen = new Vector3(10000, 10000, 10000);

    /// <summary>
    /// Colours given by Section to each section prefab: closedColor to its background Image,
    /// closedFillColor to Fill1 and Fill2, and arrowColor to ArrowImage.
    /// </summary>
    static readonly Color closedColor = new Color32(40, 85, 94, 255);
    static readonly Color closedFillColor = new Color32(91, 118, 125, 255);
    static readonly Color arrowColor = new Color32(185, 154, 112, 255);

    /// <summary>The app's scene, with the text files of dataDir as its TextAssets.</summary>
    public static void Build(string dataDir)
    {
        // NewScene comes first and EndLoading last, so every object and prefab below is made
        // between the two calls.
        Engine.NewScene();
        NavigationScript nav = Obj("Navigation", null).AddComponent<NavigationScript>();
        DatasManagerScript datas = Obj("DatasManager", null).AddComponent<DatasManagerScript>();
        // The three CSV files must exist in dataDir; File.ReadAllText throws FileNotFoundException
        // for a missing one, before any field of nav is set.
        datas.productsFile = new TextAsset(File.ReadAllText(Path.Combine(dataDir, "products.csv")));
        datas.countriesCodeFile = new TextAsset(File.ReadAllText(Path.Combine(dataDir, "countriesCode.csv")));
        BestChoiceManagerScript bestChoice = Obj("BestChoiceManager", null).AddComponent<BestChoiceManagerScript>();
        bestChoice.bestChoiceFile = new TextAsset(File.ReadAllText(Path.Combine(dataDir, "bestChoice.csv")));
        Set(nav, "datasManager", datas);
        Set(nav, "bestChoiceManager", bestChoice);

        Set(nav, "panelTitle", Label("PanelTitle", null, ""));
        Set(nav, "homeButton", Btn("Home", null, nav.ClickOnHomeButton, null, false));
        // The menu starts inactive; the lambdas below capture this object so that opening and
        // closing it get the same instance.
        GameObject sandwich = Obj("SandwichMenu", null, false);
        Btn("MenuButton", null, () => nav.OnClickInfos(sandwich), null);
        string[] infoLabels = { "Onboarding", "Legal notes", "Caption", "Methodology" };
        for (int i = 0; i < 4; i++)
        {
            // info is declared inside the loop body, so each lambda captures its own Button rather
            // than a shared loop variable; the label is read with i outside the lambda.
            Button info = Btn("info" + i, sandwich, null, infoLabels[i]).GetComponent<Button>();
            info.onClick.AddListener(() => nav.MenuSandwichManager(info));
        }
        Btn("CloseMenu", sandwich, () => nav.OnClickCloseInfos(sandwich), null);
        Set(nav, "sandwichMenu", sandwich);

        GameObject productSelection = Obj("ProductSelectionPanel", null);
        Btn("Ring", productSelection, nav.ClickOnRing, null);
        Btn("Apparel", productSelection, nav.ClickOnApparel, null);
        Btn("Handbag", productSelection, nav.ClickOnHandBag, null);
        Btn("Shoe", productSelection, nav.ClickOnShoe, null);
        Set(nav, "productSelectionPanel", productSelection);

        // Panel leaves this object active but at OffScreen, unlike the inactive DetailPanel and
        // ChoicesChangePanel below.
        GameObject materials = Panel("MaterialSelectionPanel", nav, "materialSelectionPanel");
        foreach (string product in new[] { "Jacket", "Shoe", "Ring", "Handbag" })
        {
            // Names follow from the product string; for example "Handbag" gives object
            // HandbagImage, sprite path Images/list/list_handbag and field handbagImage.
            Image image = Picture(product + "Image", materials);
            image.sprite = Resources.Load<Sprite>("Images/list/list_" + product.ToLower());
            Set(nav, product.ToLower() + "Image", image.gameObject);
        }
        // ScrollView already stores the inner MaterialContent object in materialContent; this
        // outer Set stores the view itself. The country and region views below keep only their
        // content.
        Set(nav, "materialScrollView", ScrollView("MaterialScrollView", materials, "MaterialContent", nav, "materialContent"));
        Set(nav, "materialSelectionOkButton", Btn("MaterialsOk", materials, nav.ClickValidateMaterialsChoice, "OK", false));

        GameObject countries = Panel("MaterialCountrySelectionPanel", nav, "materialCountrySelectionPanel");
        Set(nav, "productSampleMaterialChoice", Picture("ProductSampleMaterialChoice", countries).gameObject);
        Map("CountrySelectionMap", countries, nav, "countrySelectionMap", "countryMapScript");
        ScrollView("CountryScrollView", countries, "MaterialCountryContent", nav, "materialCountryContent");
        Set(nav, "materialCountrySelectionOkButton", Btn("CountriesOk", countries, nav.ClickValidateMaterialsCountriesChoice, "OK", false));

        GameObject manufacturing = Panel("ManufacturingPlaceSelectionPanel", nav, "manufacturingPlaceSelectionPanel");
        Set(nav, "productSampleManufChoice", Picture("ProductSampleManufChoice", manufacturing).gameObject);
        Map("RegionSelectionMap", manufacturing, nav, "regionSelectionMap", "regionMapScript");
        ScrollView("RegionScrollView", manufacturing, "ManufacturingRegionContent", nav, "manufacturingRegionContent");
        Set(nav, "manufacturingRegionSelectionOkButton", Btn("ManufacturingOk", manufacturing, nav.ClickValidateManufacturingCountry, "OK", false));

        BuildResults(nav, datas);

        GameObject detail = Obj("DetailPanel", null, false);
        Set(nav, "detailPanel", detail);
        Set(nav, "productName", Label("ProductName", detail, ""));
        Set(nav, "manufPlace", Label("ManufPlace", detail, ""));
        Set(nav, "matParent", Obj("MatParent", detail).transform);
        Set(nav, "resultEditButton", Btn("Edit", detail, nav.OpenChangeChoiceMenu, null));
        Btn("CloseDetails", detail, nav.ClickOnCloseDetailInfosResults, null);
        // The MatDetail labels are added to the object MakePrefab returns, so they belong to the
        // stored prefab.
        GameObject matDetail = Engine.MakePrefab(Obj("MatDetail", null));
        Label("Component", matDetail, "");
        Label("Material", matDetail, "");
        Label("Country", matDetail, "");
        Set(nav, "matDetailPrefab", matDetail);

        GameObject change = Obj("ChoicesChangePanel", null, false);
        Set(nav, "choicesChangePanel", change);
        Set(nav, "resultChangeTitleText", Label("ResultChangeTitle", change, ""));
        ScrollView("ResultScrollView", change, "ResultsContent", nav, "resultsContentPanel");
        Set(nav, "resultChangeNextButton", Btn("Next", change, nav.ClickResultNextButton, null, false));
        Btn("Cancel", change, nav.ClickResultCancelButton, null);

        GameObject slider = Obj("GetStartedSlider", null);
        Set(nav, "getStartedSlider", slider);
        // These four labels are the first children of slider, so GetChild(3) on the next line is
        // Tuto4. Adding a child before them would move the GetStarted button.
        for (int i = 1; i <= 4; i++) Label("Tuto" + i, slider, "Onboarding slide " + i);
        Btn("GetStarted", slider.transform.GetChild(3).gameObject, nav.ClickOnGetStarted, "Get started");
        GameObject foot = Obj("FootSlider", slider);
        ToggleGroup group = foot.AddComponent<ToggleGroup>();
        for (int i = 1; i <= 4; i++)
        {
            // The toggles are named "1" to "4" and share one ToggleGroup.
            GameObject circle = Obj(i.ToString(), foot);
            circle.AddComponent<Image>();
            Toggle toggle = circle.AddComponent<Toggle>();
            toggle.group = group;
            // Only a toggle turning on calls ClickOnSliderCircle, so a group switch makes one
            // call, for the newly chosen circle, and not a second one for the circle turned off.
            toggle.onValueChanged.AddListener(on => { if (on) nav.ClickOnSliderCircle(toggle); });
        }
        Set(nav, "footSlider", foot);
        Label("Title", slider, "WELCOME");
        Set(nav, "splashScreen", Label("Splash", null, "Splash", false).gameObject);

        Page("LegalNotesPanel", nav, "legalNotesPanel", "Legal notes");
        // Page returns the inactive CaptionPanel; Captions and its two columns go under it, and
        // CaptionGenerator gets the MatCaption prefab built just below.
        GameObject captions = Obj("Captions", Page("CaptionPanel", nav, "captionPanel", "Caption"));
        Obj("Column1", captions);
        Obj("Column2", captions);
        GameObject matCaption = Engine.MakePrefab(Obj("MatCaption", null));
        Picture("Icon", matCaption);
        Label("Name", matCaption, "");
        captions.AddComponent<CaptionGenerator>().matCaptionPrefab = matCaption;
        Btn("LearnMore", Page("MethodologyPanel", nav, "methodologyPanel", "Methodology"), nav.LearnMore, "Learn more");

        // The bool picks the script: false gives the DropDownSectionScript and
        // DropDownContentScript prefabs, true the Result variants.
        Resources.prefabs["Selection/DropDownSection"] = Section("DropDownSection", false);
        Resources.prefabs["Selection/DropDownContent"] = Content("DropDownContent", false);
        Resources.prefabs["Selection/DropDownSectionResult"] = Section("DropDownSectionResult", true);
        Resources.prefabs["Selection/DropDownContentResult"] = Content("DropDownContentResult", true);
        Resources.prefabs["MapMarkers/MapMarker"] = Engine.MakePrefab(Picture("MapMarker", null).gameObject);
        // Called only after every field and prefab above is in place.
        Engine.EndLoading();
    }

    static void BuildResults(NavigationScript nav, DatasManagerScript datas)
    {
        // Charts and navigation share this one panel; ChartsHandler is given the same
        // DatasManagerScript as nav.
        GameObject results = Panel("ResultsPanel", nav, "resultsPanel");
        ChartsHandler charts = results.AddComponent<ChartsHandler>();
        Set(nav, "chartsHandler", charts);
        Set(charts, "datasManager", datas);
        // One Text goes to both charts.title and nav.titleChart, so both scripts write the same
        // label. The same sharing holds for total with bigPrice and total2 with bigPrice2.
        Text chartTitle = Label("ChartTitle", results, "");
        Set(charts, "title", chartTitle);
        Set(nav, "titleChart", chartTitle);
        Set(nav, "productIcon", Picture("ProductIcon", results));
        // The loop index builds both names; for example i = 3 gives object Mat3Icon and field
        // mat3Icon.
        for (int i = 1; i <= 4; i++) Set(nav, "mat" + i + "Icon", Picture("Mat" + i + "Icon", results));
        for (int i = 1; i <= 4; i++) Set(nav, "mat" + i + "Country", Label("Mat" + i + "Country", results, ""));
        Set(nav, "manufCountry", Label("ManufCountry", results, ""));
        Btn("Details", results, nav.ClickOnDisplayDetailInfosResults, null);
        Set(nav, "buttonStar", Btn("ButtonStar", results, nav.ClickOnStarButton, null));
        Set(nav, "buttonSwitch", Btn("ButtonSwitch", results, nav.ClickOnSwitchButton, null, false));
        Set(nav, "globalImpactButton", Btn("GlobalImpactButton", results, nav.ClickGlobalImpactButton, null));
        Set(nav, "impactPerTierButton", Btn("ImpactPerTierButton", results, nav.ClickImpactPerTierButton, null));
        Set(nav, "globalImpactPerTierButton", Btn("GlobalImpactPerTierButton", results, nav.ClickGlobalImpactPerTierButton, null));
        Set(nav, "tiersImpactDetailButton", Btn("TiersImpactDetailButton", results, nav.ClickTierImpactDetailButton, null));

        // GlobalImpactPanel is the only active view under ResultsPanel; the per-tier, per-tier pie
        // and detail views start inactive.
        GameObject global = Obj("GlobalImpactPanel", results);
        Set(nav, "globalImpactPanel", global);
        Set(charts, "globalImpactPieChart", Obj("GlobalImpactPie", global).AddComponent<PieChart>());
        Set(charts, "globalImpactLandULegend", Label("LandUseLegend", global, ""));
        Set(charts, "globalImpactWasteLegend", Label("WasteLegend", global, ""));
        Set(charts, "globalImpactWaterCLegend", Label("WaterConsumptionLegend", global, ""));
        Set(charts, "globalImpactWaterPLegend", Label("WaterPollutionLegend", global, ""));
        Set(charts, "globalImpactAirPLegend", Label("AirEmissionsLegend", global, ""));
        Set(charts, "globalImpactGasELegend", Label("GreenhouseGasesLegend", global, ""));
        Text total = Label("GlobalImpactTotal", global, "");
        Set(charts, "globalImpactTotalLegend", total);
        Set(nav, "bigPrice", total);
        Set(nav, "bestchoiceMark", Label("BestChoiceMark", global, "BEST CHOICE", false).gameObject);

        GameObject perTier = Obj("ImpactPerTierPanel", results, false);
        Set(nav, "impactPerTierPanel", perTier);
        string[] indicators = { "Air emissions", "Greenhouse gases", "Land use", "Waste", "Water pollution", "Water consumption" };
        // indicators and panelFields are paired by index and must stay in the same order, or a
        // panel is stored in another indicator's field.
        string[] panelFields = { "airPollutionPanel", "gasEmissionsPanel", "landUsePanel", "wastePanel", "waterPollutionPanel", "waterConsumptionPanel" };
        for (int i = 0; i < 6; i++)
        {
            // For example, "Water consumption" is title-cased to "Water Consumption" and loses its
            // space, giving WaterConsumptionPanel.
            GameObject panel = Obj(CultureInfo.InvariantCulture.TextInfo.ToTitleCase(indicators[i]).Replace(" ", "") + "Panel", perTier);
            Label("Label", panel, indicators[i]);
            // Each Segments picture is printed by Player with its anchorMin.x and anchorMax.x, so
            // these names label the parts of the bar.
            Bar(panel, new[] { "Tier0", "Tier13", "Tier4" });
            Label("Total", panel, "");
            Set(charts, panelFields[i], panel);
        }

        GameObject perTierPie = Obj("GlobalImpactPerTierPanel", results, false);
        Set(nav, "globalImpactPerTierPanel", perTierPie);
        Set(charts, "globalImpactPerTierChart", Obj("GlobalImpactPerTierPie", perTierPie).AddComponent<PieChart>());
        Text total2 = Label("GlobalImpactPerTierTotal", perTierPie, "");
        Set(charts, "globalImpactPerTierTotalLegend", total2);
        Set(nav, "bigPrice2", total2);
        Set(nav, "bestchoiceMark2", Label("BestChoiceMark2", perTierPie, "BEST CHOICE", false).gameObject);

        GameObject detail = Obj("TiersImpactDetailPanel", results, false);
        Set(nav, "tiersImpactDetailPanel", detail);
        string[] tiers = { "Tier0", "Tier13", "Tier4" };
        string[] tierLabels = { "Tier 0", "Tier 1-3", "Tier 4" };
        for (int i = 0; i < 3; i++)
        {
            GameObject panel = Obj(tiers[i] + "Panel", detail);
            Label("Label", panel, tierLabels[i]);
            Label("Label2", panel, "impact detail");
            Bar(panel, new[] { "Air", "Gas", "Land", "Waste", "WaterPollution", "WaterConsumption" });
            Label("Total", panel, "");
            // Lowers only the first letter; for example "Tier13" gives field tier13Panel.
            Set(charts, char.ToLower(tiers[i][0]) + tiers[i].Substring(1) + "Panel", panel);
        }

        // The colour fields are public, so they are set directly instead of through Set.
        charts.airemissionColor = new Color(0.9f, 0.3f, 0.3f);
        charts.carbonemissionColor = new Color(0.4f, 0.4f, 0.4f);
        charts.landuseColor = new Color(0.4f, 0.7f, 0.3f);
        charts.wasteColor = new Color(0.6f, 0.4f, 0.2f);
        charts.waterconsumptionColor = new Color(0.3f, 0.6f, 0.9f);
        charts.waterpollutionColor = new Color(0.2f, 0.3f, 0.6f);
        charts.tier0Color = new Color(0.9f, 0.8f, 0.3f);
        charts.tier13Color = new Color(0.7f, 0.5f, 0.8f);
        charts.tier4Color = new Color(0.3f, 0.8f, 0.7f);
    }

    /// <summary>The scene of a DOTween example: Basics with two cubes, or Sequences with its target.</summary>
    public static void BuildExample(string name)
    {
        Engine.NewScene();
        // Any name but "basics" builds the Sequences example.
        if (name == "basics")
        {
            Basics basics = Obj("Basics", null).AddComponent<Basics>();
            basics.cubeA = Obj("CubeA", null).transform;
            basics.cubeB = Obj("CubeB", null).transform;
            // CubeA stays at the origin, and CubeB starts 2 units along x from it.
            basics.cubeB.position = new Vector3(2, 0, 0);
        }
        else
        {
            Obj("Sequences", null).AddComponent<Sequences>().target = Obj("Target", null).transform;
        }
        Engine.EndLoading();
    }

    static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        GameObject g = new GameObject(name);
        // worldPositionStays false keeps the child's local transform as created. A root object is
        // made when parent is null.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        // Only the object's own flag is set; a child of an inactive parent stays hidden even with
        // active true.
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        Text t = Obj(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<Image>();
    }

    static GameObject Btn(string name, GameObject parent, UnityAction onClick, string label, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        Button b = g.AddComponent<Button>();
        // A null onClick adds no listener, as for the info buttons, whose listener Build adds
        // afterwards.
        if (onClick != null) b.onClick.AddListener(onClick);
        // The label is a child named "Label", so Player.Click can reach the button by its text as
        // well as by its name.
        if (label != null) Label("Label", g, label);
        return g;
    }

    static GameObject Panel(string name, NavigationScript nav, string field)
    {
        GameObject panel = Obj(name, null);
        panel.transform.localPosition = OffScreen;
        Set(nav, field, panel);
        return panel;
    }

    static GameObject Page(string name, NavigationScript nav, string field, string heading)
    {
        GameObject page = Obj(name, null, false);
        Set(nav, field, page);
        Label("Heading", page, heading);
        // Every page's Close button calls the same CloseMenuSandwichwindows.
        Btn("Close", page, nav.CloseMenuSandwichwindows, null);
        return page;
    }

    static GameObject ScrollView(string name, GameObject parent, string content, NavigationScript nav, string field)
    {
        GameObject view = Obj(name, parent);
        // Makes view/Viewport/content and stores only the innermost object in field.
        Set(nav, field, Obj(content, Obj("Viewport", view)));
        return view;
    }

    static void Map(string name, GameObject parent, NavigationScript nav, string mapField, string scriptField)
    {
        GameObject g = Obj(name, parent);
        // The map and its manager share one GameObject, and maps.map points at that object's own
        // WorldMap2D.
        WorldMap2D map = g.AddComponent<WorldMap2D>();
        MapsManagerScript maps = g.AddComponent<MapsManagerScript>();
        maps.map = map;
        Set(nav, mapField, map);
        Set(nav, scriptField, maps);
    }

    static void Bar(GameObject panel, string[] segments)
    {
        // The picture order is the segment order inside Bar/Segments.
        GameObject holder = Obj("Segments", Obj("Bar", panel));
        foreach (string s in segments) Picture(s, holder);
    }

    static GameObject Section(string name, bool result)
    {
        GameObject section = Engine.MakePrefab(Obj(name, null));
        section.AddComponent<Image>().color = closedColor;
        if (result) section.AddComponent<DropDownSectionResultScript>();
        else section.AddComponent<DropDownSectionScript>();
        GameObject header = Obj("Header", section);
        Picture("Icon", Obj("IconFrame", header));
        Label("Label", header, "");
        // Only the Choice label carries the "country" tag, which sets it apart from the Label next
        // to it.
        Label("Choice", header, "").gameObject.tag = "country";
        Picture("ArrowImage", Obj("Arrow", section)).color = arrowColor;
        Picture("Fill1", section).color = closedFillColor;
        Picture("Fill2", section).color = closedFillColor;
        return section;
    }

    static GameObject Content(string name, bool result)
    {
        GameObject content = Engine.MakePrefab(Obj(name, null));
        if (result) content.AddComponent<DropDownContentResultScript>();
        else content.AddComponent<DropDownContentScript>();
        GameObject row = Obj("Row", content);
        Picture("Icon", row);
        Label("Label", row, "");
        return content;
    }

    /// <summary>Sets a serialized field, as Unity does from the scene file.</summary>
    static void Set(object target, string field, object value)
    {
        // Instance, Public and NonPublic together find private serialized fields, but not private
        // fields declared on a base class. An unknown name gives null, so SetValue throws
        // NullReferenceException, and a value of the wrong type throws ArgumentException.
        FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        f.SetValue(target, value);
    }
}
