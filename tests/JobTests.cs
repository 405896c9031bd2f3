/*
 * Drives the host app's scene with the same commands a user's clicks, swipes and waits would give,
 * through AppDriver, then checks the objects, texts, sprites, map colours and chart values that
 * result, one test per job of the app. Expected money figures are not written into the tests: Rows
 * reads data/products.csv and keeps the rows that a product with given picks and manufacturing
 * region adds up, and Sum totals their value column, so the checks follow the shipped data.
 * Started and RingResults replay the common opening steps, and each test begins from its own new
 * AppDriver. The last two tests run the basics and sequences scenes and sample tweened transforms
 * at set times.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CP.ProChart;
using UnityEngine;
using UnityEngine.UI;
using WPMF;
using Xunit;

/// <summary>One test a job of the app, driven through the host's scene as a user would.</summary>
public class JobTests
{
    /// <summary>
    /// Built with the same division by 255f that the Color32 conversion uses, so it compares
    /// exactly equal to a colour made from those bytes.
    /// </summary>
    static readonly Color gold = new Color(185f / 255f, 154f / 255f, 112f / 255f);
    /// <summary>
    /// Indicator groups in the order the pie checks use; index 0 is read back as the land-use
    /// legend and index 5 as the greenhouse-gas legend.
    /// </summary>
    static readonly string[] pieGroups = { "Land use", "Waste", "Water consumption", "Water pollution", "Air emissions", "Carbon emissions" };
    /// <summary>
    /// Each pick is component;material;country, the same shape Rows builds from columns 1, 2 and 4
    /// of a CSV row.
    /// </summary>
    static readonly string[] ringPicks = { "Band;18kt gold;Peru", "Stone;natural stone diamond;Botswana" };

    /// <summary>The rows of products.csv that a product with these picks and region adds up.</summary>
    static List<string[]> Rows(string product, string region, params string[] picks)
    {
        // A row counts when column 0 is the product and either column 3 is NA (kept whatever was
        // picked), or column 1 is NA and column 3 equals the region, or its columns 1, 2 and 4
        // joined with ';' equal one of the picks. The pick Band;18kt gold;Peru matches a row
        // holding Band, 18kt gold and Peru in those columns. With region "-" and no picks, as one
        // test passes, only rows whose column 3 is NA or exactly "-" get through.
        return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "products.csv")).Select(l => l.Split(';'))
            .Where(f => f[0] == product && (f[3] == "NA" || (f[1] == "NA" && f[3] == region) || picks.Contains(f[1] + ";" + f[2] + ";" + f[4])))
            .ToList();
    }

    static decimal Sum(IEnumerable<string[]> rows, Func<string[], bool> where)
    {
        // Column 7 is parsed as decimal with the invariant culture, so a dot is the separator on
        // any machine and totals add without float rounding; float comes in only where a chart's
        // values are compared.
        return rows.Where(where).Sum(f => decimal.Parse(f[7], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Math.Round on a decimal rounds a midpoint to the even neighbour, so 12.5 gives "€12" and
    /// 13.5 gives "€14"; the sign goes in front, the way the legends and totals are checked.
    /// </summary>
    static string Euros(decimal d) { return "€" + Math.Round(d, 0); }

    static string Text(string name) { return AppDriver.Get<Text>(name).text; }

    static WorldMap2D Map(string name) { return AppDriver.Get<WorldMap2D>(name); }

    static List<GameObject> Children(string name)
    {
        // Direct children only, in sibling order; the Transform enumerator walks a copy of the
        // child list.
        return AppDriver.Obj(name).transform.Cast<Transform>().Select(t => t.gameObject).ToList();
    }

    static float[] Anchors(Transform segments)
    {
        // Flattens each segment's horizontal anchors as min then max, in child order, so three
        // segments give six numbers and segments laid end to end show up as equal neighbours.
        return segments.Cast<Transform>().SelectMany(t => new[] { ((RectTransform)t).anchorMin.x, ((RectTransform)t).anchorMax.x }).ToArray();
    }

    [Fact]
    public void StartUpReadsTheDataGreysTheMapsAndOpensOnboardingBehindTheSplash()
    {
        // A fresh start with no commands beyond the settling frames the constructor runs.
        AppDriver app = new AppDriver();
        // Products load in this order, so productsList[0] is the ring checked below.
        Assert.Equal(new[] { "Ring", "Jacket", "Handbag", "Shoe" }, app.Datas.productsList.Select(p => p.name));
        Product ring = app.Datas.productsList[0];
        Assert.Equal(new[] { "Band", "Stone" }, ring.components.Select(c => c.name));
        Assert.Equal(new[] { "Europe", "Asia" }, ring.manufacturingRegions.Select(r => r.name));
        // The ring's tier 0 impact must equal its rows whose column 3 is NA; with region "-" and
        // no picks, Rows lets no region or material row through to add to it.
        Assert.Equal(Sum(Rows("Ring", "-"), f => f[3] == "NA"), ring.tier0Impact.getSum());
        Assert.Equal(12, AppDriver.Get<BestChoiceManagerScript>("BestChoiceManager").bestChoicesDatasRing.Count);
        // Every country of both maps starts grey, before any product is chosen.
        foreach (string map in new[] { "CountrySelectionMap", "RegionSelectionMap" })
            Assert.All(Map(map).countries, c => Assert.Equal(Color.grey, Map(map).surfaceColors[c.name]));
        // The printed screen names the splash while it is up.
        Assert.Contains("Splash: \"Splash\"", app.screen);
        // Onboarding opens on its first page: toggle 1 is on and shows the black disk, the others
        // the grey one.
        Assert.True(AppDriver.Obj("Tuto1").activeSelf && !AppDriver.Obj("Tuto2").activeSelf);
        Assert.True(AppDriver.Get<Toggle>("1").isOn);
        Assert.Equal("diskSliderBlack", AppDriver.Get<Image>("1").sprite.name);
        Assert.Equal("diskSliderGrey", AppDriver.Get<Image>("2").sprite.name);

        // The splash is still up after waiting 1.6 seconds and gone after the next, zero-length
        // wait.
        app.Do("wait 1.6");
        Assert.True(AppDriver.Obj("Splash").activeSelf);
        app.Do("wait 0");
        Assert.False(AppDriver.Obj("Splash").activeSelf);
    }

    [Fact]
    public void OnboardingPagesByCircleAndSwipeThenGetStartedCloses()
    {
        AppDriver app = new AppDriver();
        // Clicking circle 3 jumps straight to page 3.
        app.Do("wait 3", "click 3");
        Assert.True(AppDriver.Obj("Tuto3").activeSelf && !AppDriver.Obj("Tuto1").activeSelf);
        // A left swipe goes forward a page and moves the toggle with it; a right swipe goes back.
        app.Do("swipe left");
        Assert.True(AppDriver.Obj("Tuto4").activeSelf && AppDriver.Get<Toggle>("4").isOn && !AppDriver.Get<Toggle>("3").isOn);
        app.Do("swipe right");
        Assert.True(AppDriver.Obj("Tuto3").activeSelf && !AppDriver.Obj("Tuto4").activeSelf);

        // Get started closes the slider and leaves the product list on screen.
        app.Do("click 4", "click Get started");
        Assert.False(AppDriver.Obj("GetStartedSlider").activeSelf);
        Assert.Equal("SELECT A PRODUCT", Text("PanelTitle"));
        Assert.True(AppDriver.Visible("Ring"));
    }

    /// <summary>
    /// The Apparel button selects the product named Jacket.
    /// </summary>
    [Theory]
    [InlineData("Ring", "RingImage", "Ring")]
    [InlineData("Apparel", "JacketImage", "Jacket")]
    [InlineData("Handbag", "HandbagImage", "Handbag")]
    [InlineData("Shoe", "ShoeImage", "Shoe")]
    public void AProductBuildsOneSectionPerComponentWithItsMaterials(string button, string image, string product)
    {
        AppDriver app = new AppDriver().Started();
        app.Do("click " + button);
        Product p = app.Datas.selectedProduct;
        Assert.Equal(product, p.name);
        // Keeps only children carrying a DropDownSectionScript, skipping any other child of
        // MaterialContent.
        List<DropDownSectionScript> sections = Children("MaterialContent").Select(g => g.GetComponent<DropDownSectionScript>()).Where(s => s != null).ToList();
        // Each section's header text, at child 0 then child 1, is the component name in rich-text
        // bold followed by " :", in component order.
        Assert.Equal(p.components.Select(c => "<b>" + c.name + " :</b>"), sections.Select(s => s.transform.GetChild(0).GetChild(1).GetComponent<Text>().text));
        // Section i lists the materials of component i in their data order.
        for (int i = 0; i < sections.Count; i++)
            Assert.Equal(p.components[i].materials.Select(m => m.name), sections[i].dropDownContents.Select(c => c.GetComponent<DropDownContentScript>().material.name));
        Assert.True(AppDriver.Visible(image) && AppDriver.Visible("Home"));
        // Exactly one of the four product images is shown at a time.
        Assert.Equal(1, new[] { "RingImage", "JacketImage", "HandbagImage", "ShoeImage" }.Count(AppDriver.Visible));
        Assert.False(AppDriver.Visible("ProductSelectionPanel"));
    }

    [Fact]
    public void ASectionOpensClosesTheOtherAndClosesOnSecondClick()
    {
        AppDriver app = new AppDriver().Started();
        app.Do("click Ring", "click Band :");
        // Sections are the DropDownSection prefab's clones in creation order, Band first, then
        // Stone.
        List<GameObject> sections = Children("MaterialContent").Where(g => g.name == "DropDownSection(Clone)").ToList();
        DropDownSectionScript band = sections[0].GetComponent<DropDownSectionScript>();
        Assert.All(band.dropDownContents, c => Assert.True(c.activeSelf));
        // Color32 converts by dividing each byte by 255f, so this equality is exact.
        Assert.Equal((Color)new Color32(91, 118, 125, 255), sections[0].GetComponent<Image>().color);
        // The open section's arrow, child 1 then child 0, is turned to about 179.9 degrees;
        // precision 2 compares both values after rounding to two decimals.
        Assert.Equal(179.9f, sections[0].transform.GetChild(1).GetChild(0).localEulerAngles.z, 2);

        // Opening Stone closes Band and turns Band's arrow back to 0.
        app.Do("click Stone :");
        Assert.All(band.dropDownContents, c => Assert.False(c.activeSelf));
        Assert.Equal(0f, sections[0].transform.GetChild(1).GetChild(0).localEulerAngles.z, 2);
        Assert.All(sections[1].GetComponent<DropDownSectionScript>().dropDownContents, c => Assert.True(c.activeSelf));
        // A second click on the open section closes it.
        app.Do("click Stone :");
        Assert.All(sections[1].GetComponent<DropDownSectionScript>().dropDownContents, c => Assert.False(c.activeSelf));

        // The same in the edit wizard's sections.
        app = new AppDriver().RingResults();
        // The edit wizard's DropDownSectionResultScript sections must keep the same
        // one-open-at-a-time rule.
        app.Do("click Details", "click Edit", "click Band :");
        List<DropDownSectionResultScript> results = Children("ResultsContent").Select(g => g.GetComponent<DropDownSectionResultScript>()).Where(s => s != null).ToList();
        Assert.All(results[0].dropDownContents, c => Assert.True(c.activeSelf));
        app.Do("click Stone :");
        Assert.All(results[0].dropDownContents, c => Assert.False(c.activeSelf));
        Assert.All(results[1].dropDownContents, c => Assert.True(c.activeSelf));
        app.Do("click Stone :");
        Assert.All(results[1].dropDownContents, c => Assert.False(c.activeSelf));
    }

    [Fact]
    public void AMaterialGoesOnTheHeaderAndOkShowsOnceAllAreChosen()
    {
        AppDriver app = new AppDriver().Started();
        app.Do("click Ring", "click Band :", "click 18kt gold");
        // Header of the first section: child 2 shows the chosen material's name and child 0 then
        // child 0 its icon sprite.
        Transform header = Children("MaterialContent")[0].transform.GetChild(0);
        Assert.Equal("18kt gold", header.GetChild(2).GetComponent<Text>().text);
        Assert.Equal("18ktgoldw", header.GetChild(0).GetChild(0).GetComponent<Image>().sprite.name);
        // Picking a material folds the list shut again.
        Assert.False(AppDriver.Visible("DropDownContent(Clone)"));
        Assert.Equal("18kt gold", app.Datas.selectedProduct.components[0].selectedMaterial.name);
        // OK stays inactive until every component of the product has a material; picking the stone
        // then shows it.
        Assert.False(AppDriver.Obj("MaterialsOk").activeSelf);
        app.Do("click Stone :", "click synthetic stone ruby");
        Assert.True(AppDriver.Visible("MaterialsOk"));
    }

    [Fact]
    public void SourcingCountriesHighlightAndPinTheMapShiftingSharedCountries()
    {
        AppDriver app = new AppDriver().Started();
        // A material for each of the jacket's three components; OK leads on to the sourcing step.
        app.Do("click Apparel", "click Main Fabric :", "click wool", "click Inner Lining :", "click silk", "click Buttons :", "click brass", "click OK");
        Assert.Equal("WHERE ARE THE MATERIALS FROM ?", Text("PanelTitle"));
        // Wool can be sourced from Italy or Australia, listed in that order.
        Assert.Equal(new[] { "Italy", "Australia" }, Children("MaterialCountryContent")
            .Where(g => g.GetComponent<DropDownContentScript>() != null && g.GetComponent<DropDownContentScript>().material.name == "wool")
            .Select(g => g.GetComponent<DropDownContentScript>().materialCountry.name));
        Color highlight = new Color(0.8627451f, 0.8627451f, 0.8627451f);
        WorldMap2D map = Map("CountrySelectionMap");
        WPMF.Country italy = map.countries.First(c => c.name == "Italy");

        // Wool and silk both sourced in Italy: Italy takes the highlight colour and gets two pins,
        // named after their materials, in the order picked.
        app.Do("click Main Fabric :", "click Italy", "click Inner Lining :", "click Italy");
        Assert.Equal(highlight, map.surfaceColors["Italy"]);
        List<Transform> pins = map.transform.Cast<Transform>().ToList();
        Assert.Equal(new[] { "pin_wool", "pin_silk" }, pins.Select(p => p.GetComponent<Image>().sprite.name));
        // The first pin sits on Italy's centre and the second is shifted 0.02 along x.
        Assert.Equal(italy.center.x, pins[0].localPosition.x, 3);
        Assert.Equal(italy.center.x + 0.02f, pins[1].localPosition.x, 3);
        // CountriesOk still waits for the buttons' country.
        Assert.False(AppDriver.Obj("CountriesOk").activeSelf);

        // Re-picking wool moves its highlight to Australia and off Italy, and the wool pin is
        // re-added after the silk pin.
        app.Do("click Main Fabric :", "click Australia");
        Assert.Equal(highlight, map.surfaceColors["Australia"]);
        Assert.NotEqual(highlight, map.surfaceColors["Italy"]);
        Assert.Equal(new[] { "pin_silk", "pin_wool" }, map.transform.Cast<Transform>().Select(p => p.GetComponent<Image>().sprite.name));
        // Wool's pin, now child 1, sits on Australia's centre with no shift, being the only pin
        // there.
        Assert.Equal(map.countries.First(c => c.name == "Australia").center.x, map.transform.GetChild(1).localPosition.x, 3);
        app.Do("click Buttons :", "click India");
        Assert.True(AppDriver.Visible("CountriesOk"));
    }

    [Fact]
    public void AManufacturingRegionHighlightsItsContinentWithTheManufacturingPin()
    {
        AppDriver app = new AppDriver().Started();
        // 9kt gold and synthetic stone ruby are sourced in Italy and India before the
        // manufacturing section is opened.
        app.Do("click Ring", "click Band :", "click 9kt gold", "click Stone :", "click synthetic stone ruby", "click OK",
            "click Band :", "click Italy", "click Stone :", "click India", "click OK", "click Manufacturing Region :");
        // Trim drops any whitespace around the title text before comparing.
        Assert.Equal("WHERE IS THE PRODUCT MADE ?", Text("PanelTitle").Trim());
        // Both of the ring's regions appear as labels on the printed screen.
        Assert.Contains("Label: \"Europe\"", app.screen);
        Assert.Contains("Label: \"Asia\"", app.screen);
        WorldMap2D map = Map("RegionSelectionMap");
        Color highlight = new Color(0.8627451f, 0.8627451f, 0.8627451f);

        app.Do("click Europe");
        // Europe colours every Europe entry of the map's country table: France, Italy and Spain.
        Assert.Equal(new[] { "France", "Italy", "Spain" }, map.surfaceColors.Where(c => c.Value == highlight).Select(c => c.Key).OrderBy(n => n));
        // Assert.Single fails if a pin is left over, so exactly one manufacturing pin is on the
        // map.
        Transform pin = Assert.Single(map.transform.Cast<Transform>());
        Assert.Equal("pin_manufacturing", pin.GetComponent<Image>().sprite.name);
        // The pin's x is Italy's centre, Italy being the first Europe entry in the map's country
        // list.
        Assert.Equal(map.countries.First(c => c.name == "Italy").center.x, pin.localPosition.x, 3);
        Assert.True(AppDriver.Visible("ManufacturingOk"));

        // Changing to Asia moves the highlight and replaces the pin, which now sits at China, the
        // first Asia entry.
        app.Do("click Manufacturing Region :", "click Asia");
        Assert.Equal(new[] { "China", "India" }, map.surfaceColors.Where(c => c.Value == highlight).Select(c => c.Key).OrderBy(n => n));
        pin = Assert.Single(map.transform.Cast<Transform>());
        Assert.Equal(map.countries.First(c => c.name == "China").center.x, pin.localPosition.x, 3);
        Assert.Equal("Asia", app.Datas.selectedProduct.selectedManufacturingRegion.name);
    }

    [Fact]
    public void ResultsShowTheIndicatorPieAndTheSummary()
    {
        AppDriver app = new AppDriver().RingResults();
        // The ring's rows: NA rows, Europe's region rows and the rows of the two picks.
        List<string[]> rows = Rows("Ring", "Europe", ringPicks);
        // One total per indicator group, in pieGroups order.
        decimal[] sums = pieGroups.Select(g => Sum(rows, f => f[5] == g)).ToArray();
        // The pie holds those group totals as floats, in the same order.
        Assert.Equal(sums.Select(s => (float)s), AppDriver.Get<PieChart>("GlobalImpactPie").values);
        Assert.Equal(Euros(sums[0]), Text("LandUseLegend"));
        Assert.Equal(Euros(sums[5]), Text("GreenhouseGasesLegend"));
        // The total legend rounds the sum of the six groups once, which can differ by a euro from
        // adding the rounded legends.
        Assert.Equal(Euros(sums.Sum()), Text("GlobalImpactTotal"));
        Assert.Equal("RESULTS", Text("PanelTitle"));
        Assert.Equal("IMPACT BY ENVIRONMENTAL INDICATOR", Text("ChartTitle"));

        Assert.Equal("list_ring", AppDriver.Get<Image>("ProductIcon").sprite.name);
        Assert.Equal("18ktgoldb", AppDriver.Get<Image>("Mat1Icon").sprite.name);
        Assert.Equal("naturalstonediamondb", AppDriver.Get<Image>("Mat2Icon").sprite.name);
        // The ring has two components, so the third material slot has no sprite and, below, an
        // empty country text.
        Assert.Null(AppDriver.Get<Image>("Mat3Icon").sprite);
        // Countries and the region show as bold two-letter codes.
        Assert.Equal(new[] { "<b>PE</b>", "<b>BW</b>", "", "<b>EU</b>" }, new[] { "Mat1Country", "Mat2Country", "Mat3Country", "ManufCountry" }.Select(Text));
        // Each MatParent child's texts, joined with spaces, read component, material and country.
        Assert.Equal(new[] { "Band 18kt gold Peru", "Stone natural stone diamond Botswana" },
            Children("MatParent").Select(g => string.Join(" ", g.transform.Cast<Transform>().Select(t => t.GetComponent<Text>().text))));
    }

    [Fact]
    public void ResultTabsShowEachTiersShare()
    {
        AppDriver app = new AppDriver().RingResults();
        List<string[]> rows = Rows("Ring", "Europe", ringPicks);
        // Tier totals: rows with column 3 NA are tier 0; the others split by column 6 into Tier
        // 1-3 and Tier 4.
        decimal[] tiers = { Sum(rows, f => f[3] == "NA"), Sum(rows, f => f[3] != "NA" && f[6] == "Tier 1-3"), Sum(rows, f => f[3] != "NA" && f[6] == "Tier 4") };

        app.Do("click ImpactPerTierButton");
        Assert.True(AppDriver.Visible("ImpactPerTierPanel") && !AppDriver.Visible("GlobalImpactPanel"));
        // air(t) is the Air emissions total of tier t under the same split.
        Func<int, decimal> air = t => Sum(rows, f => f[5] == "Air emissions" && (t == 0 ? f[3] == "NA" : f[3] != "NA" && f[6] == (t == 1 ? "Tier 1-3" : "Tier 4")));
        decimal airTotal = air(0) + air(1) + air(2);
        Transform airPanel = AppDriver.Obj("AirEmissionsPanel").transform;
        // The air bar has three segments laid end to end, each as wide as its tier's share:
        // air(0)=2, air(1)=3 and air(2)=5 give 0, 0.2, 0.2, 0.5, 0.5, 1.
        Assert.Equal(new[] { 0, (float)(air(0) / airTotal), (float)(air(0) / airTotal), (float)((air(0) + air(1)) / airTotal), (float)((air(0) + air(1)) / airTotal), 1 },
            Anchors(airPanel.GetChild(1).GetChild(0)), new FloatTolerance());
        // Panel totals put the euro sign after a space, unlike the legends.
        Assert.Equal(Math.Round(airTotal, 0) + " €", airPanel.GetChild(2).GetComponent<Text>().text);
        // Six panels, matching the six indicator groups.
        Assert.Equal(6, Children("ImpactPerTierPanel").Count);

        app.Do("click GlobalImpactPerTierButton");
        // The per-tier pie holds the three tier totals in tier order.
        Assert.Equal(tiers.Select(t => (float)t), AppDriver.Get<PieChart>("GlobalImpactPerTierPie").values);
        Assert.Equal(Euros(tiers.Sum()), Text("GlobalImpactPerTierTotal"));
        Assert.Equal("GLOBAL IMPACT PER TIER", Text("ChartTitle"));

        app.Do("click TiersImpactDetailButton");
        Assert.Equal("TIER IMPACT DETAIL", Text("ChartTitle"));
        Transform tier4 = AppDriver.Obj("Tier4Panel").transform;
        Assert.Equal(Math.Round(tiers[2], 0) + " €", tier4.GetChild(3).GetComponent<Text>().text);
        decimal tier4Air = Sum(rows, f => f[3] != "NA" && f[6] == "Tier 4" && f[5] == "Air emissions");
        // Tier 4's bar has six segments, so twelve anchors; the first segment ends at tier 4's air
        // share and the last at 1.
        float[] anchors = Anchors(tier4.GetChild(2).GetChild(0));
        Assert.Equal(12, anchors.Length);
        Assert.Equal((float)(tier4Air / tiers[2]), anchors[1], 4);
        Assert.Equal(1f, anchors[11]);
    }

    [Fact]
    public void TheStarShowsTheRecommendedProductAndTheSwitchGoesBack()
    {
        AppDriver app = new AppDriver().RingResults();
        string own = Text("GlobalImpactTotal");
        app.Do("click ButtonStar");
        // bestChoice.csv recommends 18kt gold from Italy, synthetic stone ruby from India, made in Europe.
        List<string[]> best = Rows("Ring", "Europe", "Band;18kt gold;Italy", "Stone;synthetic stone ruby;India");
        // The pie and total now follow the recommended rows, made in Europe as before.
        Assert.Equal(pieGroups.Select(g => (float)Sum(best, f => f[5] == g)), AppDriver.Get<PieChart>("GlobalImpactPie").values);
        Assert.Equal(Euros(Sum(best, f => true)), Text("GlobalImpactTotal"));
        Assert.Equal("LOWEST IMPACT OPTIONS", Text("PanelTitle"));
        Assert.True(AppDriver.Visible("BestChoiceMark") && AppDriver.Visible("ButtonSwitch") && !AppDriver.Visible("ButtonStar"));
        // Gold marks what the recommendation changes: the band stays 18kt gold so its icon is not
        // gold, but its country moves from Peru to Italy so that text is; the stone changes so its
        // icon is gold; Europe is unchanged so the region text stays black.
        Assert.NotEqual(gold, AppDriver.Get<Image>("Mat1Icon").color);
        Assert.Equal(gold, AppDriver.Get<Text>("Mat1Country").color);
        Assert.Equal(gold, AppDriver.Get<Image>("Mat2Icon").color);
        Assert.Equal("syntheticstonerubyw", AppDriver.Get<Image>("Mat2Icon").sprite.name);
        Assert.Equal(Color.black, AppDriver.Get<Text>("ManufCountry").color);
        // The user's own picks stay underneath: the band is still sourced in Peru.
        Assert.Equal("Peru", app.Datas.selectedProduct.components[0].selectedMaterial.selectedCountry.name);
        app.Do("click GlobalImpactPerTierButton");
        // The per-tier view shows its own best-choice mark.
        Assert.True(AppDriver.Visible("BestChoiceMark2"));

        app.Do("click ButtonSwitch");
        // Switching back restores the user's total text exactly.
        Assert.Equal(own, Text("GlobalImpactTotal"));
        Assert.Equal("RESULTS", Text("PanelTitle"));
        Assert.False(AppDriver.Visible("BestChoiceMark"));
        Assert.Equal(Color.black, AppDriver.Get<Text>("Mat1Country").color);
        Assert.True(AppDriver.Visible("ButtonStar"));
    }

    [Fact]
    public void EditChoicesCommitsOnTheLastNextAndCancelChangesNothing()
    {
        AppDriver app = new AppDriver().RingResults();
        string own = Text("GlobalImpactTotal");
        // Cancel in the middle of an edit closes the panel and keeps 18kt gold and the old total.
        app.Do("click Details", "click Edit", "click Band :", "click 9kt gold", "click Cancel");
        Assert.False(AppDriver.Obj("ChoicesChangePanel").activeSelf);
        Assert.Equal("18kt gold", app.Datas.selectedProduct.components[0].selectedMaterial.name);
        Assert.Equal(own, Text("GlobalImpactTotal"));

        // Next after the materials moves on to the sourcing step.
        app.Do("click Edit", "click Band :", "click 9kt gold", "click Stone :", "click synthetic stone ruby", "click Next");
        Assert.Equal("sourcing countries", Text("ResultChangeTitle"));
        DropDownSectionResultScript band = Children("ResultsContent").Select(g => g.GetComponent<DropDownSectionResultScript>()).First(s => s != null);
        // The band's result header shows the new material's icon.
        Assert.Equal("9ktgoldw", band.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite.name);
        // 9kt gold offers Italy as its only country.
        Assert.Equal(new[] { "Italy" }, band.dropDownContents.Select(c => c.GetComponent<DropDownContentResultScript>().materialCountry.name));
        app.Do("click Band :", "click Italy", "click Stone :", "click India", "click Next");
        Assert.Equal("manufacturing places", Text("ResultChangeTitle"));
        // The third Next ends the wizard and commits the edit.
        app.Do("click Manufacturing Region :", "click Asia", "click Next");

        Assert.False(AppDriver.Obj("ChoicesChangePanel").activeSelf);
        Assert.Equal("9kt gold", app.Datas.selectedProduct.components[0].selectedMaterial.name);
        Assert.Equal(new[] { "<b>IT</b>", "<b>IN</b>", "<b>AS</b>" }, new[] { "Mat1Country", "Mat2Country", "ManufCountry" }.Select(Text));
        // The new total matches the rows for the edited picks made in Asia.
        Assert.Equal(Euros(Sum(Rows("Ring", "Asia", "Band;9kt gold;Italy", "Stone;synthetic stone ruby;India"), f => true)), Text("GlobalImpactTotal"));
    }

    [Fact]
    public void DetailsAndInfoPopUpsOpenAndClose()
    {
        AppDriver app = new AppDriver().RingResults();
        app.Do("click Details");
        // Details shows the product and region and offers Edit; in best-choice mode Edit is
        // hidden.
        Assert.True(AppDriver.Visible("DetailPanel") && AppDriver.Visible("Edit"));
        Assert.Equal("Ring", Text("ProductName"));
        Assert.Equal("Europe", Text("ManufPlace"));
        app.Do("click CloseDetails", "click ButtonStar", "click Details");
        Assert.True(AppDriver.Visible("DetailPanel") && !AppDriver.Visible("Edit"));
        app.Do("click CloseDetails");
        Assert.False(AppDriver.Visible("DetailPanel"));

        app.Do("click MenuButton");
        // The menu opens with its info3 entry shown.
        Assert.True(AppDriver.Visible("SandwichMenu") && AppDriver.Visible("info3"));
        app.Do("click CloseMenu");
        Assert.False(AppDriver.Visible("SandwichMenu"));
    }

    [Fact]
    public void HomeClearsEverythingAndANewProductRunsThrough()
    {
        AppDriver app = new AppDriver().RingResults();
        Product ring = app.Datas.selectedProduct;
        // Home is pressed from best-choice mode, so that state must be cleared as well.
        app.Do("click ButtonStar", "click Home");
        Assert.Equal("SELECT A PRODUCT", Text("PanelTitle"));
        Assert.True(AppDriver.Visible("Ring") && !AppDriver.Visible("Home") && !AppDriver.Visible("ResultsPanel"));
        // All three choice lists are emptied.
        foreach (string content in new[] { "MaterialContent", "MaterialCountryContent", "ManufacturingRegionContent" })
            Assert.Empty(Children(content));
        foreach (string map in new[] { "CountrySelectionMap", "RegionSelectionMap" })
        {
            // Both maps go back to grey, with no pins and an empty marker list.
            Assert.All(Map(map).surfaceColors.Values, c => Assert.Equal(Color.grey, c));
            Assert.Empty(Map(map).transform.Cast<Transform>());
            Assert.Empty(AppDriver.Get<MapsManagerScript>(map).mapMarkersList);
        }
        Assert.All(new[] { "MaterialsOk", "CountriesOk", "ManufacturingOk", "ButtonSwitch" }, b => Assert.False(AppDriver.Obj(b).activeSelf));
        Assert.True(AppDriver.Obj("ButtonStar").activeSelf);
        // The product is deselected and the ring's own choices, down to each material's country,
        // are cleared, so picking it again starts fresh.
        Assert.Null(app.Datas.selectedProduct);
        Assert.Null(ring.selectedManufacturingRegion);
        Assert.All(ring.components, c => Assert.Null(c.selectedMaterial));
        Assert.All(ring.components.SelectMany(c => c.materials), m => Assert.Null(m.selectedCountry));
        // bestChoice is dropped and the total text is black again.
        Assert.Null(AppDriver.Get<ChartsHandler>("ResultsPanel").bestChoice);
        Assert.Equal(Color.black, AppDriver.Get<Text>("GlobalImpactTotal").color);

        // A full run on another product after Home shows no earlier state gets in the way.
        app.Do("click Handbag", "click Main material :", "click calf leather", "click Lining :", "click linen", "click Bag Hardware :", "click brass", "click OK",
            "click Main material :", "click France", "click Lining :", "click France", "click Bag Hardware :", "click Italy", "click OK",
            "click Manufacturing Region :", "click Asia", "click OK");
        Assert.Equal("RESULTS", Text("PanelTitle"));
        Assert.Equal("list_handbag", AppDriver.Get<Image>("ProductIcon").sprite.name);
        Assert.Equal(Euros(Sum(Rows("Handbag", "Asia", "Main material;calf leather;France", "Lining;linen;France", "Bag Hardware;brass;Italy"), f => true)), Text("GlobalImpactTotal"));
    }

    [Fact]
    public void SideMenuPages()
    {
        AppDriver app = new AppDriver().Started();
        app.Do("click MenuButton", "click Legal notes");
        Assert.True(AppDriver.Visible("LegalNotesPanel") && !AppDriver.Visible("SandwichMenu"));
        app.Do("click MenuButton", "click Caption");
        Assert.True(AppDriver.Visible("CaptionPanel") && !AppDriver.Visible("LegalNotesPanel"));
        // The caption has twelve entries per column; the first row pairs 9kt gold with 18kt gold
        // and every entry has an icon sprite.
        List<GameObject> left = Children("Column1"), right = Children("Column2");
        Assert.Equal(12, left.Count);
        Assert.Equal(12, right.Count);
        Assert.Equal("9kt gold", left[0].transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("18kt gold", right[0].transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("calfleatherw", left[2].transform.GetChild(0).GetComponent<Image>().sprite.name);
        Assert.All(left.Concat(right), c => Assert.NotNull(c.transform.GetChild(0).GetComponent<Image>().sprite));

        app.Do("click MenuButton", "click Methodology");
        // Application.OpenURL only prints here, so Console.Out is swapped for a StringWriter to
        // catch the line, and the finally restores the console even if the click throws; tests run
        // one at a time, so no other test writes into the swapped writer.
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try { app.Do("click Learn more"); }
        finally { Console.SetOut(console); }
        Assert.Contains("Open URL: http://www.company.example/en/sustainability/whatisepl", output.ToString());
        app.Do("click Close");
        Assert.False(AppDriver.Visible("MethodologyPanel"));

        // Onboarding can be reopened from the menu and starts again at page one.
        app.Do("click MenuButton", "click Onboarding");
        Assert.True(AppDriver.Visible("GetStartedSlider") && AppDriver.Visible("Tuto1") && !AppDriver.Visible("Tuto4"));
    }

    [Fact]
    public void BasicsMovesTwoCubesAndBackEndlessly()
    {
        // Two cubes tweened along looping paths; the checks at 0.8 and 11.2 seconds after settling
        // pin where each path is.
        AppDriver app = new AppDriver("basics");
        AssertNear(new Vector3(-1.2f, 1.2f, 0), AppDriver.Obj("CubeA").transform.position);
        AssertNear(new Vector3(0.8f, 1.2f, 0), AppDriver.Obj("CubeB").transform.position);
        app.Do("wait 0.8");
        AssertNear(Vector3.zero, AppDriver.Obj("CubeA").transform.position);
        AssertNear(new Vector3(2, 0, 0), AppDriver.Obj("CubeB").transform.position);
        app.Do("wait 10.4");
        AssertNear(new Vector3(-2, 2, 0), AppDriver.Obj("CubeA").transform.position);
        AssertNear(new Vector3(0, 2, 0), AppDriver.Obj("CubeB").transform.position);
    }

    [Fact]
    public void SequencesRisesTurnsSquashesAndMovesAlongXWithYoyoLoops()
    {
        // Position, rotation and y scale are sampled 0.4, 0.8 and 6.2 seconds after settling; by
        // the last mark the target is back at the origin, unrotated, at full scale.
        AppDriver app = new AppDriver("sequences");
        Transform target = AppDriver.Obj("Target").transform;
        AssertNear(new Vector3(1.2f, 1.2f, 0), target.position);
        AssertNear(new Vector3(0, 81, 0), target.eulerAngles);
        app.Do("wait 0.4");
        AssertNear(new Vector3(3.2f, 2, 0), target.position);
        AssertNear(new Vector3(0, 135, 0), target.eulerAngles);
        Assert.Equal(0.52f, target.localScale.y, 3);
        app.Do("wait 0.4");
        AssertNear(new Vector3(2.8f, 2, 0), target.position);
        Assert.Equal(0.68f, target.localScale.y, 3);
        app.Do("wait 5.4");
        AssertNear(Vector3.zero, target.position);
        AssertNear(Vector3.zero, target.eulerAngles);
        Assert.Equal(1f, target.localScale.y, 3);
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // Each axis must be within 0.01; the message prints both vectors in the stub's two-decimal
        // format.
        Assert.True(Math.Abs(expected.x - actual.x) < 0.01 && Math.Abs(expected.y - actual.y) < 0.01 && Math.Abs(expected.z - actual.z) < 0.01, "expected " + expected + ", got " + actual);
    }

    class FloatTolerance : IEqualityComparer<float>
    {
        /// <summary>
        /// Floats count as equal within 0.0001.
        /// </summary>
        public bool Equals(float a, float b) { return Math.Abs(a - b) < 0.0001; }
        /// <summary>
        /// A constant hash puts every float in one bucket so only Equals decides; near values would
        /// otherwise hash apart and never compare.
        /// </summary>
        public int GetHashCode(float f) { return 0; }
    }
}
