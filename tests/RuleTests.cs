/*
 * Checks how product impact data is loaded, how best choices are looked up, how the charts turn
 * picks into numbers, and how the onboarding and pick screens behave, all through the running
 * scene. Load builds a new scene around a data manager fed inline semicolon-separated text. The
 * other tests create an AppDriver and reach scene objects by name through its static Get and Obj
 * helpers. Sample supplies a product with known impacts, from which each expected chart value
 * below is derived. The best-choice tests read their expected picks from data/bestChoice.csv in
 * the test output folder.
 */
using System;
using System.IO;
using System.Linq;
using CP.ProChart;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static AppDriver;

/// <summary>The rules the app's jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Creates a DatasManagerScript in a new scene and hands it the given products and country-code
    /// text. It then finishes loading and steps once, after which the tests read what was parsed.
    /// The files are set on the component before EndLoading, so they are already in place when the
    /// engine runs it.
    /// </summary>
    static DatasManagerScript Load(string products, string codes = "")
    {
        Engine.NewScene();
        DatasManagerScript datas = new GameObject("DatasManager").AddComponent<DatasManagerScript>();
        datas.productsFile = new TextAsset(products);
        datas.countriesCodeFile = new TextAsset(codes);
        Engine.EndLoading();
        Engine.Step();
        return datas;
    }

    static readonly string[] Groups = { "Air emissions", "Land use", "Carbon emissions", "Waste", "Water consumption", "Water pollution" };

    // The fields in the order of Groups.
    static decimal[] Values(EnvironmentalImpacts e) =>
        new[] { e.airEmissions, e.landUse, e.ghgs, e.waste, e.waterConsumption, e.waterPollution };

    [Fact]
    public void ImpactFileBuildsTheProductTreeSummingRepeatedRows()
    {
        // Rows read product;component;material;region;country;group;tier;value, and NA marks a
        // level the row stops short of. With everything NA, the value goes on the product; with a
        // region but no country, on that region; a full row goes on the material's country.
        // Repeated rows add up: land use 1.5 + 2 = 3.5, and Italy's carbon 3 + 0.25 = 3.25.
        DatasManagerScript datas = Load(
            "Ring;NA;NA;NA;NA;Land use;Tier 0;1.5\n" +
            "Ring;NA;NA;NA;NA;Land use;Tier 0;2\n" +
            "Ring;NA;NA;Europe;NA;Waste;Tier 1-3;4\n" +
            "Ring;Band;18kt gold;Europe;Italy;Carbon emissions;Tier 1-3;3\n" +
            "Ring;Band;18kt gold;Europe;Italy;Carbon emissions;Tier 1-3;0.25\n" +
            "Ring;Band;18kt gold;South America;Peru;Water pollution;Tier 4;5\n");

        Product ring = Assert.Single(datas.productsList);
        Assert.Equal(3.5m, ring.tier0Impact.landUse);
        Assert.Equal(4m, Assert.Single(ring.manufacturingRegions, r => r.name == "Europe").tier13Impact.waste);
        PMaterial gold = Assert.Single(Assert.Single(ring.components, c => c.name == "Band").materials);
        // Countries keep the order of their first row, and one material gathers rows from
        // different regions.
        Assert.Equal(new[] { "Italy", "Peru" }, gold.productionCountries.Select(c => c.name));
        Assert.Equal(3.25m, gold.productionCountries[0].tier13Impact.ghgs);
        Assert.Equal(5m, gold.productionCountries[1].tier4Impact.waterPollution);
    }

    [Fact]
    public void RowsGoToTheirNodeImpactGroupAndTier()
    {
        // Group i is worth i on tier 0, 10i and 20i on the region's tiers 1-3 and 4, 100i and 200i on
        // the country's; any tier name but "Tier 1-3" counts as tier 4.
        string file = "";
        // Worked for i = 3 (Carbon emissions): the product gets ghgs 3, Europe gets 30 and 60, and
        // Italy gets 300 and 600. The lower-case "tier 1-3" row lands on tier 4, so the tier name
        // is matched case-sensitively.
        for (int i = 1; i <= 6; i++)
            file += $"Ring;NA;NA;NA;NA;{Groups[i - 1]};Tier 0;{i}\n" +
                $"Ring;NA;NA;Europe;NA;{Groups[i - 1]};Tier 1-3;{10 * i}\n" +
                $"Ring;NA;NA;Europe;NA;{Groups[i - 1]};Tier 2;{20 * i}\n" +
                $"Ring;Band;gold;Europe;Italy;{Groups[i - 1]};Tier 1-3;{100 * i}\n" +
                $"Ring;Band;gold;Europe;Italy;{Groups[i - 1]};tier 1-3;{200 * i}\n";

        Product ring = Assert.Single(Load(file).productsList);
        Country europe = Assert.Single(ring.manufacturingRegions);
        Country italy = Assert.Single(Assert.Single(Assert.Single(ring.components).materials).productionCountries);
        decimal[] ones = { 1, 2, 3, 4, 5, 6 };
        Assert.Equal(ones, Values(ring.tier0Impact));
        Assert.Equal(ones.Select(v => 10 * v), Values(europe.tier13Impact));
        Assert.Equal(ones.Select(v => 20 * v), Values(europe.tier4Impact));
        Assert.Equal(ones.Select(v => 100 * v), Values(italy.tier13Impact));
        Assert.Equal(ones.Select(v => 200 * v), Values(italy.tier4Impact));
    }

    [Fact]
    public void CommaDecimalsAndCrlfParseAndAnUnterminatedLastLineIsDropped()
    {
        // "12,5" reads as 12.5, so a comma is taken as the decimal mark, and \r\n endings still
        // split rows. The final 100 has no line ending and is not added, which keeps land use at
        // 12.5 rather than 112.5.
        Product ring = Assert.Single(Load(
            "Ring;NA;NA;NA;NA;Land use;Tier 0;12,5\r\n" +
            "Ring;NA;NA;Europe;NA;Waste;Tier 1-3;0,25\r\n" +
            "Ring;NA;NA;NA;NA;Land use;Tier 0;100").productsList);
        Assert.Equal(12.5m, ring.tier0Impact.landUse);
        Assert.Equal(0.25m, Assert.Single(ring.manufacturingRegions).tier13Impact.waste);
    }

    [Theory]
    [InlineData("italy", "IT")]
    [InlineData("ITALY", "IT")]
    [InlineData("Mars", "")]
    public void CountryCodeIgnoresCaseAndIsEmptyWhenUnknown(string name, string code)
    {
        // The products file is empty, so only the code table matters here. A name with no match
        // returns an empty string rather than throwing.
        Assert.Equal(code, Load("", "Peru;PE\nItaly;IT\n").GiveCountryCode(name));
    }

    static string[] Picks(Product p, string component)
    {
        PMaterial m = p.components.Single(c => c.name == component).selectedMaterial;
        return new[] { m.name, m.selectedCountry.name };
    }

    // A line of data/bestChoice.csv whose picks differ from its recommendation, and each component's
    // material column (1-based); the recommendation is 13 columns further on.
    [Theory]
    [InlineData(6, "Band=2,Stone=4")]
    [InlineData(28, "Main Fabric=2,Inner Lining=4,Buttons=6")]
    [InlineData(42, "Main material=2,Lining=4,Bag Hardware=6")]
    [InlineData(56, "Upper=2,Lining=4,Sole=8,Laces=10")]
    public void BestChoiceReadsEachProductsColumnsOnACopy(int line, string layout)
    {
        string[] row = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "bestChoice.csv"))[line - 1].Split(';');
        Product product = new AppDriver().Datas.productsList.Single(p => p.name == row[0]);
        // Each layout entry becomes a 0-based material column, with the country one column after
        // it. For example, Band=2 puts the material at index 1 and its country at index 2.
        var slots = layout.Split(',').Select(s => s.Split('=')).Select(s => (name: s[0], col: int.Parse(s[1]) - 1)).ToList();
        foreach (var s in slots)
        {
            ProductComponent pc = product.components.Single(c => c.name == s.name);
            pc.selectedMaterial = pc.materials.Single(m => m.name == row[s.col]);
            pc.selectedMaterial.selectedCountry = pc.selectedMaterial.productionCountries.Single(c => c.name == row[s.col + 1]);
        }
        // Index 11 is the picked manufacturing region, which follows the material-country pairs in
        // indexes 1 to 10.
        product.selectedManufacturingRegion = product.manufacturingRegions.Single(r => r.name == row[11]);
        // Guards that the row's picks (indexes 1 to 11) differ from its recommendation (14 to 24).
        // Without this, a GetBestChoice that returned its input unchanged would pass.
        Assert.NotEqual(row.Skip(1).Take(11), row.Skip(14).Take(11));

        Product best = Get<BestChoiceManagerScript>("BestChoiceManager").GetBestChoice(product);

        foreach (var s in slots)
        {
            // Best must hold the recommended pair 13 columns on, which for Band is indexes 14 and
            // 15. The second check shows the input kept its own picks, so the result is a separate
            // product.
            Assert.Equal(new[] { row[s.col + 13], row[s.col + 14] }, Picks(best, s.name));
            Assert.Equal(new[] { row[s.col], row[s.col + 1] }, Picks(product, s.name));
        }
        Assert.Equal(row[24], best.selectedManufacturingRegion.name);
        Assert.Equal(row[11], product.selectedManufacturingRegion.name);
    }

    [Fact]
    public void BestChoiceOfARingMissingFromTheTableThrows()
    {
        Product ring = new AppDriver().Datas.productsList.Single(p => p.name == "Ring");
        foreach (ProductComponent pc in ring.components)
            (pc.selectedMaterial = pc.materials[0]).selectedCountry = pc.materials[0].productionCountries[0];
        // A made-up region that the test expects to match no table row; GetBestChoice is then
        // expected to end in NullReferenceException.
        ring.selectedManufacturingRegion = new Country("Mars");
        Assert.Throws<NullReferenceException>(() => Get<BestChoiceManagerScript>("BestChoiceManager").GetBestChoice(ring));
    }

    // In the detail bar's order: air, greenhouse gases, land use, waste, water pollution, water consumption.
    static EnvironmentalImpacts Imp(decimal air, decimal ghgs, decimal land, decimal waste, decimal waterP, decimal waterC) =>
        new EnvironmentalImpacts { airEmissions = air, ghgs = ghgs, landUse = land, waste = waste, waterPollution = waterP, waterConsumption = waterC };

    static Country Place(string name, EnvironmentalImpacts tier13, EnvironmentalImpacts tier4) =>
        new Country(name) { tier13Impact = tier13, tier4Impact = tier4 };

    // Tiers 0, 1-3 and 4 (both region + country): 8, 12.5, 10; all 30.5. By indicator: air 2+5+3,
    // ghgs 1+1+2, land 1+3+2, waste 0+1.5+1.5, water pollution 0.5+2+0, water consumption 3.5+0+1.5.
    static Product Sample()
    {
        Product p = new Product("Sample") { tier0Impact = Imp(2, 1, 1, 0, 0.5m, 3.5m) };
        p.selectedManufacturingRegion = Place("Europe", Imp(3, 1, 0, 1.5m, 1, 0), Imp(1, 2, 0, 0, 0, 1.5m));
        PMaterial gold = new PMaterial("gold") { selectedCountry = Place("Italy", Imp(2, 0, 3, 0, 1, 0), Imp(2, 0, 2, 1.5m, 0, 0)) };
        p.components.Add(new ProductComponent("Band") { selectedMaterial = gold });
        return p;
    }

    static Transform Child(Transform t, string name) => t.Cast<Transform>().First(c => c.name == name);

    // Segment i ends, and segment i+1 starts, at edges[i]; the last segment ends at 1.
    static void AssertBar(string panel, string total, params double[] edges)
    {
        Transform p = Obj(panel).transform;
        // Segments are the children of the panel's Bar/Segments in sibling order, and there must
        // be one more segment than edges. Float anchors are compared to double fractions at
        // precision 5.
        RectTransform[] segments = Child(Child(p, "Bar"), "Segments").Cast<RectTransform>().ToArray();
        for (int i = 0; i < edges.Length; i++)
        {
            Assert.Equal(edges[i], segments[i].anchorMax.x, 5);
            // Adjacent segments share a boundary, so each edge is checked as the end of one
            // segment and the start of the next.
            Assert.Equal(edges[i], segments[i + 1].anchorMin.x, 5);
        }
        Assert.Equal(1f, segments.Last().anchorMax.x);
        Assert.Equal(total, Child(p, "Total").GetComponent<Text>().text);
    }

    [Fact]
    public void ChartsSumThePicksByIndicatorAndTier()
    {
        new AppDriver().Datas.selectedProduct = Sample();
        ChartsHandler charts = Get<ChartsHandler>("ResultsPanel");
        PieChart tierPie = Get<PieChart>("GlobalImpactPerTierPie");

        // Slices: land use, waste, water consumption, water pollution, air, ghgs; rounding is banker's.
        charts.computeGlobalImpactPieDatas();
        // Slice values stay exact; only the legend texts are rounded.
        Assert.Equal(new[] { 6f, 3f, 5f, 2.5f, 10f, 4f }, Get<PieChart>("GlobalImpactPie").values);
        string[] legends = { "LandUseLegend", "WasteLegend", "WaterConsumptionLegend", "WaterPollutionLegend", "AirEmissionsLegend", "GreenhouseGasesLegend", "GlobalImpactTotal" };
        // 2.5 shows as €2 and the 30.5 total as €30, each rounded to the even neighbour.
        Assert.Equal(new[] { "€6", "€3", "€5", "€2", "€10", "€4", "€30" }, legends.Select(n => Get<Text>(n).text));

        // Segments tier 0, 1-3, 4 of each indicator's bar.
        charts.computeImpactPerTierBarsDatas();
        // Air is 2, 5 and 3 out of 10, so tier 0 ends at 0.2 and tier 1-3 ends at (2 + 5) / 10 =
        // 0.7.
        AssertBar("AirEmissionsPanel", "10 €", 0.2, 0.7);
        AssertBar("GreenhouseGasesPanel", "4 €", 0.25, 0.5);
        AssertBar("LandUsePanel", "6 €", 1 / 6d, 4 / 6d);
        // Waste has no tier 0 value, so its first segment is empty and ends at 0. Water
        // pollution's empty tier 4 starts at 1, and water consumption's empty tier 1-3 sits at
        // 0.7.
        AssertBar("WastePanel", "3 €", 0, 0.5);
        AssertBar("WaterPollutionPanel", "2 €", 0.2, 1);
        AssertBar("WaterConsumptionPanel", "5 €", 0.7, 0.7);

        charts.computeGlobalImpactPerTierPieDatas();
        Assert.Equal(new[] { 8f, 12.5f, 10f }, tierPie.values);
        Assert.Equal("€30", Get<Text>("GlobalImpactPerTierTotal").text);

        // Segments air, ghgs, land, waste, water pollution, water consumption of each tier's bar.
        charts.computeTierImpactDetailBarsDatas();
        // Tier 0 totals 8. Air 2 ends at 0.25, ghgs 1 at 0.375 and land 1 at 0.5; waste 0 stays at
        // 0.5, water pollution 0.5 ends at 0.5625, and water consumption 3.5 fills to 1.
        AssertBar("Tier0Panel", "8 €", 0.25, 0.375, 0.5, 0.5, 0.5625);
        // 12.5 shows as 12 €. Water pollution 2 reaches 1, so the empty water consumption segment
        // starts there.
        AssertBar("Tier13Panel", "12 €", 0.4, 0.48, 0.72, 0.84, 1);
        AssertBar("Tier4Panel", "10 €", 0.3, 0.5, 0.7, 0.85, 0.85);

        // A best choice is charted instead of the selected product: air 20, tier 0 18, all 40.5.
        Product best = Sample();
        // A fresh Sample, so the selected product keeps its values; tier 0 air becomes 12, which
        // lifts the total to 40.5, shown as €40.
        best.tier0Impact.airEmissions += 10;
        charts.bestChoice = best;
        charts.computeGlobalImpactPieDatas();
        Assert.Equal("€40", Get<Text>("GlobalImpactTotal").text);
        charts.computeImpactPerTierBarsDatas();
        // Air is now 12, 5 and 3 out of 20, giving edges 0.6 and 0.85.
        AssertBar("AirEmissionsPanel", "20 €", 0.6, 0.85);
        charts.computeGlobalImpactPerTierPieDatas();
        Assert.Equal(new[] { 18f, 12.5f, 10f }, tierPie.values);
        charts.computeTierImpactDetailBarsDatas();
        // With no edges given, only the 18 € total and the closing edge at 1 are checked.
        AssertBar("Tier0Panel", "18 €");
    }

    // The slide shown: the toggle on, matching the Tuto slide active.
    static int Slide()
    {
        // Toggles are named 1 to 4. The next assert requires the same numbers as the active Tuto
        // objects, and Single requires exactly one toggle on.
        int[] on = Enumerable.Range(1, 4).Where(i => Get<Toggle>(i.ToString()).isOn).ToArray();
        Assert.Equal(on, Enumerable.Range(1, 4).Where(i => Obj("Tuto" + i).activeSelf));
        return Assert.Single(on);
    }

    [Fact]
    public void OnboardingSwipesWrapAroundAndStopOnceClosed()
    {
        AppDriver driver = new AppDriver();
        // Runs one driver command and returns the slide shown afterwards.
        Func<string, int> after = c => { driver.Do(c); return Slide(); };
        Assert.Equal(1, after("wait 3"));
        // Swiping right steps back and wraps from slide 1 to 4; swiping left steps forward and
        // wraps from 4 to 1.
        Assert.Equal(4, after("swipe right"));
        Assert.Equal(1, after("swipe left"));

        // Once Get started is clicked on slide 4, swipes in either direction leave slide 4 shown.
        driver.Do("click 4", "click Get started");
        Assert.Equal(4, after("swipe right"));
        Assert.Equal(4, after("swipe left"));
    }

    [Fact]
    public void OkButtonsStayHiddenWhileAPickIsMissing()
    {
        AppDriver driver = new AppDriver().Started();
        driver.Do("click Apparel", "click Main Fabric :", "click wool", "click Inner Lining :", "click silk");
        Product jacket = driver.Datas.selectedProduct;
        // Two components have a material, and MaterialsOk stays hidden until Buttons gets one too.
        Assert.Equal(2, jacket.components.Count(c => c.selectedMaterial != null));
        Assert.False(Obj("MaterialsOk").activeSelf);
        driver.Do("click Buttons :", "click brass");
        Assert.True(Obj("MaterialsOk").activeSelf);

        // Countries follow the same rule: CountriesOk shows only once Buttons' material also has a
        // country.
        driver.Do("click OK", "click Main Fabric :", "click Australia", "click Inner Lining :", "click Italy");
        Assert.Equal(2, jacket.components.Count(c => c.selectedMaterial.selectedCountry != null));
        Assert.False(Obj("CountriesOk").activeSelf);
        driver.Do("click Buttons :", "click India");
        Assert.True(Obj("CountriesOk").activeSelf);
    }
}
