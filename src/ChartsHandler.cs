/*
 * Totals a product's environmental impacts across three tiers and draws them as two pie charts and
 * two sets of stacked bars, writing rounded euro figures into legend and label texts. Each public
 * compute method first picks the product (bestChoice when set, otherwise the data manager's
 * selected product) and rebuilds fresh EnvironmentalImpacts accumulators. Tier0 comes only from
 * the product itself, while tier13 and tier4 come from the manufacturing region plus every
 * component's selected material country. Results go either into the ProChart datasets or into the
 * anchors of bar segments, which are found by fixed child indices in the panel hierarchies, and
 * the shared title text is set last. The two bar methods share the impactPerTier fields, and each
 * call replaces what the other left there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CP.ProChart;

/// <summary>
/// Nothing in this class calls the compute methods, so they run only when invoked from elsewhere;
/// every serialized reference they touch is dereferenced without a null check.
/// </summary>
public class ChartsHandler : MonoBehaviour {

    /// <summary>
    /// Source of the fallback product: each compute method reads its selectedProduct whenever
    /// bestChoice is null.
    /// </summary>
    [SerializeField] private DatasManagerScript datasManager;

    /// <summary>
    /// Shared heading text; each compute method overwrites it with the name of the view it just
    /// filled, so it reflects whichever call ran last.
    /// </summary>
    [SerializeField] private Text title;

    // ***** VARIABLES GLOBAL IMPACT PIE CHART *****
    [SerializeField] private PieChart globalImpactPieChart;
    /// <summary>
    /// Six-slot dataset for the indicator pie. Slots 0 to 5 hold land use, waste, water
    /// consumption, water pollution, air emissions and ghgs in that order, matching the colour set
    /// at each index.
    /// </summary>
    private ChartData1D dataSetGlobalImpact = new ChartData1D();
    /// <summary>
    /// Accumulator for all tiers combined. It is replaced with a new instance at the start of each
    /// call, so every addImpacts call of that run targets an object no earlier run touched.
    /// </summary>
    private EnvironmentalImpacts globalImpact = new EnvironmentalImpacts();

    /// <summary>
    /// One legend per indicator, each showing that indicator's all-tier total as "€" followed by
    /// the value rounded to whole euros; the total legend shows getSum of the same accumulator.
    /// </summary>
    [SerializeField] private Text globalImpactAirPLegend;
    [SerializeField] private Text globalImpactGasELegend;
    [SerializeField] private Text globalImpactLandULegend;
    [SerializeField] private Text globalImpactWasteLegend;
    [SerializeField] private Text globalImpactWaterCLegend;
    [SerializeField] private Text globalImpactWaterPLegend;
    [SerializeField] private Text globalImpactTotalLegend;

    [SerializeField] private Text sellingLegend;
    [SerializeField] private Text sourcingLegend;
    [SerializeField] private Text manufacturingLegend;
    // ***** IMPACT PER TIER BAR CHARTS
    private EnvironmentalImpacts impactPerTier0 = new EnvironmentalImpacts();
    private EnvironmentalImpacts impactPerTier13 = new EnvironmentalImpacts();
    private EnvironmentalImpacts impactPerTier4 = new EnvironmentalImpacts();

    /// <summary>
    /// Each indicator panel needs child 1 holding a container whose first three children are the
    /// tier0, tier13 and tier4 segment RectTransforms, and child 2 carrying a Text for the
    /// indicator total; any other layout makes the child lookups or casts fail.
    /// </summary>
    [SerializeField] private GameObject airPollutionPanel;
    [SerializeField] private GameObject gasEmissionsPanel;
    [SerializeField] private GameObject landUsePanel;
    [SerializeField] private GameObject wastePanel;
    [SerializeField] private GameObject waterPollutionPanel;
    [SerializeField] private GameObject waterConsumptionPanel;

    // ***** IMPACT PER TIER PIE CHART
    [SerializeField] private PieChart globalImpactPerTierChart;
    /// <summary>
    /// Three-slot dataset for the per-tier pie: slot 0 is tier0, slot 1 tier13, slot 2 tier4.
    /// </summary>
    private ChartData1D dataSetGlobalImpactPerTier = new ChartData1D();
    /// <summary>
    /// Accumulators used only by the per-tier pie, kept apart from the impactPerTier fields and
    /// reset at the start of each of its calls.
    /// </summary>
    private EnvironmentalImpacts globalImpactTier0 = new EnvironmentalImpacts();
    private EnvironmentalImpacts globalImpactTier13 = new EnvironmentalImpacts();
    private EnvironmentalImpacts globalImpactTier4 = new EnvironmentalImpacts();

    /// <summary>
    /// Shows the sum of the three tiers' getSum values in whole euros.
    /// </summary>
    [SerializeField] private Text globalImpactPerTierTotalLegend;

    // ***** TIER IMPACT DETAIL BAR CHARTS *****

    [SerializeField] private GameObject tier0Panel;
    [SerializeField] private GameObject tier13Panel;
    [SerializeField] private GameObject tier4Panel;

    /// <summary>
    /// When non-null, every compute method charts this product instead of the data manager's
    /// selection; setting it back to null restores the fallback.
    /// </summary>
    public Product bestChoice;

    /// <summary>
    /// Slice colours for the indicator pie, applied to both the normal and the selected state.
    /// </summary>
    public Color airemissionColor;
    public Color carbonemissionColor;
    public Color landuseColor;
    public Color wasteColor;
    public Color waterconsumptionColor;
    public Color waterpollutionColor;

    /// <summary>
    /// Slice colours for the per-tier pie, applied the same way.
    /// </summary>
    public Color tier0Color;
    public Color tier13Color;
    public Color tier4Color;

    /// <summary>
    /// Runs each time the component becomes enabled. On screens taller than 2000 pixels both pies
    /// are resized to 280 by 280; on shorter screens their sizes are left as they are, so an
    /// earlier enlargement stays in place.
    /// </summary>
    void OnEnable () {
        if (Screen.height > 2000f) {
            globalImpactPieChart.GetComponent<RectTransform>().sizeDelta = new Vector2(280, 280);
            globalImpactPerTierChart.GetComponent<RectTransform>().sizeDelta = new Vector2(280, 280);
        }
	}

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// Builds the indicator pie from one accumulator holding all tiers, with one slice per
    /// indicator. Example: land use 120.4, waste 80 and the rest 0 put 120.4f in slot 0 and 80f in
    /// slot 1, with legends "€120" and "€80".
    /// </summary>
    public void computeGlobalImpactPieDatas() {

        // The same product choice opens every compute method: bestChoice wins when set.
        Product selectedProduct;
        if (this.bestChoice != null) {
            selectedProduct = bestChoice;
        } else {
            selectedProduct = this.datasManager.selectedProduct;
        }

        this.globalImpact = new EnvironmentalImpacts();

        // A product with n components feeds 3 + 2n impact sets into this single accumulator: its
        // own tier0, the region's tier13 and tier4, and each component country's tier13 and tier4.
        this.globalImpact.addImpacts(selectedProduct.tier0Impact);
        this.globalImpact.addImpacts(selectedProduct.selectedManufacturingRegion.tier13Impact);
        this.globalImpact.addImpacts(selectedProduct.selectedManufacturingRegion.tier4Impact);
        foreach (ProductComponent pc in selectedProduct.components) {
            this.globalImpact.addImpacts(pc.selectedMaterial.selectedCountry.tier13Impact);
            this.globalImpact.addImpacts(pc.selectedMaterial.selectedCountry.tier4Impact);
        }

        // The decimal is cast to float for the chart. The colour is set for both states, so a
        // selected slice keeps its colour.
        this.dataSetGlobalImpact[0] = (float) this.globalImpact.landUse;
        this.globalImpactPieChart.SetColor(0, this.landuseColor, this.landuseColor);
        this.globalImpactPieChart.SetSelectedColor(0, this.landuseColor, this.landuseColor);

        // Math.Round(decimal, 0) rounds midpoints to even by default, so 2.5 becomes 2 and 3.5
        // becomes 4.
        this.globalImpactLandULegend.text = "€" + System.Math.Round(this.globalImpact.landUse, 0);

        this.dataSetGlobalImpact[1] = (float) this.globalImpact.waste;
        this.globalImpactPieChart.SetColor(1, this.wasteColor, this.wasteColor);
        this.globalImpactPieChart.SetSelectedColor(1, this.wasteColor, this.wasteColor);

        this.globalImpactWasteLegend.text = "€" + System.Math.Round(this.globalImpact.waste, 0);

        this.dataSetGlobalImpact[2] = (float) this.globalImpact.waterConsumption;
        this.globalImpactPieChart.SetColor(2, this.waterconsumptionColor, this.waterconsumptionColor);
        this.globalImpactPieChart.SetSelectedColor(2, this.waterconsumptionColor, this.waterconsumptionColor);

        this.globalImpactWaterCLegend.text = "€" + System.Math.Round(this.globalImpact.waterConsumption, 0);

        this.dataSetGlobalImpact[3] = (float) this.globalImpact.waterPollution;
        this.globalImpactPieChart.SetColor(3, this.waterpollutionColor, this.waterpollutionColor);
        this.globalImpactPieChart.SetSelectedColor(3, this.waterpollutionColor, this.waterpollutionColor);

        this.globalImpactWaterPLegend.text = "€" + System.Math.Round(this.globalImpact.waterPollution, 0);

        this.dataSetGlobalImpact[4] = (float) this.globalImpact.airEmissions;
        this.globalImpactPieChart.SetColor(4, this.airemissionColor, this.airemissionColor);
        this.globalImpactPieChart.SetSelectedColor(4, this.airemissionColor, this.airemissionColor);

        this.globalImpactAirPLegend.text = "€" + System.Math.Round(this.globalImpact.airEmissions, 0);

        this.dataSetGlobalImpact[5] = (float) this.globalImpact.ghgs;
        this.globalImpactPieChart.SetColor(5, this.carbonemissionColor, this.carbonemissionColor);
        this.globalImpactPieChart.SetSelectedColor(5, this.carbonemissionColor, this.carbonemissionColor);

        this.globalImpactGasELegend.text = "€" + System.Math.Round(this.globalImpact.ghgs, 0);

        // The total legend uses getSum rather than adding the six slot values here.
        this.globalImpactTotalLegend.text = "€" + System.Math.Round(this.globalImpact.getSum(), 0);

        // The dataset is pushed only after all six slots are filled, so the chart receives the
        // complete set at once.
        this.globalImpactPieChart.SetValues(ref this.dataSetGlobalImpact);

        this.title.text = "IMPACT BY ENVIRONMENTAL INDICATOR";
    }

    /// <summary>
    /// Builds one stacked bar per indicator, split into tier0, tier13 and tier4 segments whose
    /// widths are shares of that indicator's own total. Every bar therefore spans the full width
    /// whatever its size, and the label next to it gives the total.
    /// </summary>
    public void computeImpactPerTierBarsDatas() {

        Product selectedProduct;
        if (this.bestChoice != null) {
            selectedProduct = bestChoice;
        } else {
            selectedProduct = this.datasManager.selectedProduct;
        }

        this.impactPerTier0 = new EnvironmentalImpacts();
        this.impactPerTier13 = new EnvironmentalImpacts();
        this.impactPerTier4 = new EnvironmentalImpacts();

        // Same sourcing as the other methods: tier0 comes from the product alone, while tier13 and
        // tier4 also gather each component's material country.
        this.impactPerTier0.addImpacts(selectedProduct.tier0Impact);
        this.impactPerTier13.addImpacts(selectedProduct.selectedManufacturingRegion.tier13Impact);
        this.impactPerTier4.addImpacts(selectedProduct.selectedManufacturingRegion.tier4Impact);
        foreach (ProductComponent pc in selectedProduct.components) {
            this.impactPerTier13.addImpacts(pc.selectedMaterial.selectedCountry.tier13Impact);
            this.impactPerTier4.addImpacts(pc.selectedMaterial.selectedCountry.tier4Impact);
        }

        // Per-indicator totals across the three tiers; each one becomes the denominator for its
        // own bar.
        decimal airEmissionMax = this.impactPerTier0.airEmissions + this.impactPerTier13.airEmissions + this.impactPerTier4.airEmissions;
        decimal ghgsMax = this.impactPerTier0.ghgs + this.impactPerTier13.ghgs + this.impactPerTier4.ghgs;
        decimal landUseMax = this.impactPerTier0.landUse + this.impactPerTier13.landUse + this.impactPerTier4.landUse;
        decimal wasteMax = this.impactPerTier0.waste + this.impactPerTier13.waste + this.impactPerTier4.waste;
        decimal waterPollutionMax = this.impactPerTier0.waterPollution + this.impactPerTier13.waterPollution + this.impactPerTier4.waterPollution;
        decimal waterConsumptionMax = this.impactPerTier0.waterConsumption + this.impactPerTier13.waterConsumption + this.impactPerTier4.waterConsumption;

        // max ends as the largest of the six totals, or stays 0 when none is positive.
        decimal max = new decimal(0);

        List<decimal> impactMaxList = new List<decimal>(); impactMaxList.Add(airEmissionMax); impactMaxList.Add(ghgsMax); impactMaxList.Add(landUseMax); impactMaxList.Add(wasteMax); impactMaxList.Add(waterPollutionMax); impactMaxList.Add(waterConsumptionMax);

        foreach (decimal d in impactMaxList) {
            if (d > max) max = d;
        }

        // Segments are placed by x anchors: tier0 runs from its current anchorMin (left as it is
        // here) to its share, tier13 starts where tier0 ends, and tier4 starts after both and runs
        // to 1. Y anchors of 0 and 1 make each segment fill the bar's height. Example: tier0 20,
        // tier13 50, tier4 30 give a total of 100, so the edges fall at 0.2 and 0.7.
        RectTransform airEmission0RT = (RectTransform) this.airPollutionPanel.transform.GetChild(1).GetChild(0).GetChild(0);
        RectTransform airEmission13RT = (RectTransform) this.airPollutionPanel.transform.GetChild(1).GetChild(0).GetChild(1);
        RectTransform airEmission4RT = (RectTransform) this.airPollutionPanel.transform.GetChild(1).GetChild(0).GetChild(2);
        // Values are cast from decimal to float before dividing, so the fraction is computed at
        // float precision.
        airEmission0RT.anchorMax = new Vector2((float) this.impactPerTier0.airEmissions / (float) airEmissionMax, 1);
        airEmission13RT.anchorMin = new Vector2((float) this.impactPerTier0.airEmissions / (float) airEmissionMax, 0);
        airEmission13RT.anchorMax = new Vector2(((float) this.impactPerTier0.airEmissions + (float) this.impactPerTier13.airEmissions) / (float) airEmissionMax, 1);
        airEmission4RT.anchorMin = new Vector2(((float) this.impactPerTier0.airEmissions + (float) this.impactPerTier13.airEmissions) / (float) airEmissionMax, 0);
        // The right edge is pinned at 1 instead of computed, so the last segment always reaches
        // the end of the bar whatever the float rounding.
        airEmission4RT.anchorMax = new Vector2(1, 1);

        // This label puts the rounded total before " €", unlike the pie legends, which start with
        // "€".
        this.airPollutionPanel.transform.GetChild(2).GetComponent<Text>().text = Math.Round(airEmissionMax, 0) + " €";

        // The ghgs, land use, waste, water pollution and water consumption panels below repeat the
        // air emissions layout, each dividing by its own total.
        RectTransform gasEmission0RT = (RectTransform) this.gasEmissionsPanel.transform.GetChild(1).GetChild(0).GetChild(0);
        RectTransform gasEmission13RT = (RectTransform) this.gasEmissionsPanel.transform.GetChild(1).GetChild(0).GetChild(1);
        RectTransform gasEmission4RT = (RectTransform) this.gasEmissionsPanel.transform.GetChild(1).GetChild(0).GetChild(2);
        gasEmission0RT.anchorMax = new Vector2((float) this.impactPerTier0.ghgs / (float) ghgsMax, 1);
        gasEmission13RT.anchorMin = new Vector2((float) this.impactPerTier0.ghgs / (float) ghgsMax, 0);
        gasEmission13RT.anchorMax = new Vector2(((float) this.impactPerTier0.ghgs + (float) this.impactPerTier13.ghgs) / (float) ghgsMax, 1);
        gasEmission4RT.anchorMin = new Vector2(((float) this.impactPerTier0.ghgs + (float) this.impactPerTier13.ghgs) / (float) ghgsMax, 0);
        gasEmission4RT.anchorMax = new Vector2(1, 1);

        this.gasEmissionsPanel.transform.GetChild(2).GetComponent<Text>().text = Math.Round(ghgsMax, 0) + " €";

        RectTransform landUse0RT = (RectTransform) this.landUsePanel.transform.GetChild(1).GetChild(0).GetChild(0);
        RectTransform landUse13RT = (RectTransform) this.landUsePanel.transform.GetChild(1).GetChild(0).GetChild(1);
        RectTransform landUse4RT = (RectTransform) this.landUsePanel.transform.GetChild(1).GetChild(0).GetChild(2);
        landUse0RT.anchorMax = new Vector2((float) this.impactPerTier0.landUse / (float) landUseMax, 1);
        landUse13RT.anchorMin = new Vector2((float) this.impactPerTier0.landUse / (float) landUseMax, 0);
        landUse13RT.anchorMax = new Vector2(((float) this.impactPerTier0.landUse + (float) this.impactPerTier13.landUse) / (float) landUseMax, 1);
        landUse4RT.anchorMin = new Vector2(((float) this.impactPerTier0.landUse + (float) this.impactPerTier13.landUse) / (float) landUseMax, 0);
        landUse4RT.anchorMax = new Vector2(1, 1);

        this.landUsePanel.transform.GetChild(2).GetComponent<Text>().text = Math.Round(landUseMax, 0) + " €";

        RectTransform waste0RT = (RectTransform) this.wastePanel.transform.GetChild(1).GetChild(0).GetChild(0);
        RectTransform waste13RT = (RectTransform) this.wastePanel.transform.GetChild(1).GetChild(0).GetChild(1);
        RectTransform waste4RT = (RectTransform) this.wastePanel.transform.GetChild(1).GetChild(0).GetChild(2);
        waste0RT.anchorMax = new Vector2((float) this.impactPerTier0.waste / (float) wasteMax, 1);
        waste13RT.anchorMin = new Vector2((float) this.impactPerTier0.waste / (float) wasteMax, 0);
        waste13RT.anchorMax = new Vector2(((float) this.impactPerTier0.waste + (float) this.impactPerTier13.waste) / (float) wasteMax, 1);
        waste4RT.anchorMin = new Vector2(((float) this.impactPerTier0.waste + (float) this.impactPerTier13.waste) / (float) wasteMax, 0);
        waste4RT.anchorMax = new Vector2(1, 1);

        this.wastePanel.transform.GetChild(2).GetComponent<Text>().text = Math.Round(wasteMax, 0) + " €";

        RectTransform waterPollution0RT = (RectTransform) this.waterPollutionPanel.transform.GetChild(1).GetChild(0).GetChild(0);
        RectTransform waterPollution13RT = (RectTransform) this.waterPollutionPanel.transform.GetChild(1).GetChild(0).GetChild(1);
        RectTransform waterPollution4RT = (RectTransform) this.waterPollutionPanel.transform.GetChild(1).GetChild(0).GetChild(2);
        waterPollution0RT.anchorMax = new Vector2((float) this.impactPerTier0.waterPollution / (float) waterPollutionMax, 1);
        waterPollution13RT.anchorMin = new Vector2((float) this.impactPerTier0.waterPollution / (float) waterPollutionMax, 0);
        waterPollution13RT.anchorMax = new Vector2(((float) this.impactPerTier0.waterPollution + (float) this.impactPerTier13.waterPollution) / (float) waterPollutionMax, 1);
        waterPollution4RT.anchorMin = new Vector2(((float) this.impactPerTier0.waterPollution + (float) this.impactPerTier13.waterPollution) / (float) waterPollutionMax, 0);
        waterPollution4RT.anchorMax = new Vector2(1, 1);

        this.waterPollutionPanel.transform.GetChild(2).GetComponent<Text>().text = Math.Round(waterPollutionMax, 0) + " €";

        RectTransform waterConsumption0RT = (RectTransform) this.waterConsumptionPanel.transform.GetChild(1).GetChild(0).GetChild(0);
        RectTransform waterConsumption13RT = (RectTransform) this.waterConsumptionPanel.transform.GetChild(1).GetChild(0).GetChild(1);
        RectTransform waterConsumption4RT = (RectTransform) this.waterConsumptionPanel.transform.GetChild(1).GetChild(0).GetChild(2);
        waterConsumption0RT.anchorMax = new Vector2((float) this.impactPerTier0.waterConsumption / (float) waterConsumptionMax, 1);
        waterConsumption13RT.anchorMin = new Vector2((float) this.impactPerTier0.waterConsumption / (float) waterConsumptionMax, 0);
        waterConsumption13RT.anchorMax = new Vector2(((float) this.impactPerTier0.waterConsumption + (float) this.impactPerTier13.waterConsumption) / (float) waterConsumptionMax, 1);
        waterConsumption4RT.anchorMin = new Vector2(((float) this.impactPerTier0.waterConsumption + (float) this.impactPerTier13.waterConsumption) / (float) waterConsumptionMax, 0);
        waterConsumption4RT.anchorMax = new Vector2(1, 1);

        this.waterConsumptionPanel.transform.GetChild(2).GetComponent<Text>().text = Math.Round(waterConsumptionMax, 0) + " €";

        // Pushes the per-tier pie dataset as it stands. This method doesn't refill it, so the pie
        // shows whatever computeGlobalImpactPerTierPieDatas last stored, or the initial empty
        // dataset.
        this.globalImpactPerTierChart.SetValues(ref this.dataSetGlobalImpactPerTier);

        this.title.text = "IMPACT BY ENVIRONMENTAL INDICATOR";
    }

    /// <summary>
    /// Builds the per-tier pie with three slices, each slice being one tier accumulator's getSum.
    /// </summary>
    public void computeGlobalImpactPerTierPieDatas() {

        Product selectedProduct;
        if (this.bestChoice != null) {
            selectedProduct = bestChoice;
        } else {
            selectedProduct = this.datasManager.selectedProduct;
        }

        this.globalImpactTier0 = new EnvironmentalImpacts();
        this.globalImpactTier13 = new EnvironmentalImpacts();
        this.globalImpactTier4 = new EnvironmentalImpacts();

        this.globalImpactTier0.addImpacts(selectedProduct.tier0Impact);
        this.globalImpactTier13.addImpacts(selectedProduct.selectedManufacturingRegion.tier13Impact);
        this.globalImpactTier4.addImpacts(selectedProduct.selectedManufacturingRegion.tier4Impact);
        foreach (ProductComponent pc in selectedProduct.components) {
            this.globalImpactTier13.addImpacts(pc.selectedMaterial.selectedCountry.tier13Impact);
            this.globalImpactTier4.addImpacts(pc.selectedMaterial.selectedCountry.tier4Impact);
        }

        // Slot order 0, 1, 2 matches tier0, tier13, tier4 and the colour set for each index.
        this.dataSetGlobalImpactPerTier[0] = (float) this.globalImpactTier0.getSum();
        this.globalImpactPerTierChart.SetColor(0, this.tier0Color, this.tier0Color);
        this.globalImpactPerTierChart.SetSelectedColor(0, this.tier0Color, this.tier0Color);

        this.dataSetGlobalImpactPerTier[1] = (float) this.globalImpactTier13.getSum();
        this.globalImpactPerTierChart.SetColor(1, this.tier13Color, this.tier13Color);
        this.globalImpactPerTierChart.SetSelectedColor(1, this.tier13Color, this.tier13Color);

        this.dataSetGlobalImpactPerTier[2] = (float) this.globalImpactTier4.getSum();
        this.globalImpactPerTierChart.SetColor(2, this.tier4Color, this.tier4Color);
        this.globalImpactPerTierChart.SetSelectedColor(2, this.tier4Color, this.tier4Color);

        // Called after all three slots and colours are set, so the chart gets the whole set
        // together.
        this.globalImpactPerTierChart.SetValues(ref this.dataSetGlobalImpactPerTier);

        // Example: tier sums of 100.6, 200 and 49.2 add to 349.8, shown as "€350".
        decimal sumImpacts = this.globalImpactTier0.getSum() + this.globalImpactTier13.getSum() + this.globalImpactTier4.getSum();
        this.globalImpactPerTierTotalLegend.text = "€" + System.Math.Round(sumImpacts, 0);

        this.title.text = "GLOBAL IMPACT PER TIER";
    }

    /// <summary>
    /// Builds one stacked bar per tier, split into six indicator segments whose widths are shares
    /// of that tier's getSum.
    /// </summary>
    public void computeTierImpactDetailBarsDatas() {

        Product selectedProduct;
        if (this.bestChoice != null) {
            selectedProduct = bestChoice;
        } else {
            selectedProduct = this.datasManager.selectedProduct;
        }

        // Reuses the impactPerTier fields, replacing whatever the indicator bar method left there.
        this.impactPerTier0 = new EnvironmentalImpacts();
        this.impactPerTier13 = new EnvironmentalImpacts();
        this.impactPerTier4 = new EnvironmentalImpacts();

        this.impactPerTier0.addImpacts(selectedProduct.tier0Impact);
        this.impactPerTier13.addImpacts(selectedProduct.selectedManufacturingRegion.tier13Impact);
        this.impactPerTier4.addImpacts(selectedProduct.selectedManufacturingRegion.tier4Impact);
        foreach (ProductComponent pc in selectedProduct.components) {
            this.impactPerTier13.addImpacts(pc.selectedMaterial.selectedCountry.tier13Impact);
            this.impactPerTier4.addImpacts(pc.selectedMaterial.selectedCountry.tier4Impact);
        }

        // Each tier total is the denominator for every segment of that tier's bar.
        decimal tier0Max = this.impactPerTier0.getSum();
        decimal tier13Max = this.impactPerTier13.getSum();
        decimal tier4Max = this.impactPerTier4.getSum();
        
        // Segment order within each tier bar follows children 0 to 5 of the container: air
        // emissions, ghgs, land use, waste, water pollution, water consumption.
        RectTransform tier0AirEmission = (RectTransform) this.tier0Panel.transform.GetChild(2).GetChild(0).GetChild(0);
        RectTransform tier0GasEmission = (RectTransform) this.tier0Panel.transform.GetChild(2).GetChild(0).GetChild(1);
        RectTransform tier0LandUse = (RectTransform) this.tier0Panel.transform.GetChild(2).GetChild(0).GetChild(2);
        RectTransform tier0Waste = (RectTransform) this.tier0Panel.transform.GetChild(2).GetChild(0).GetChild(3);
        RectTransform tier0WaterPollution = (RectTransform) this.tier0Panel.transform.GetChild(2).GetChild(0).GetChild(4);
        RectTransform tier0WaterConsumption = (RectTransform) this.tier0Panel.transform.GetChild(2).GetChild(0).GetChild(5);

        // Each segment's left edge is the running total of the indicators before it, and its right
        // edge adds its own value, all divided by the tier total. Example: values 10, 30, 20, 15,
        // 5, 20 with getSum 100 give edges 0.1, 0.4, 0.6, 0.75 and 0.8, so water consumption runs
        // from 0.8 to 1.
        tier0AirEmission.anchorMax = new Vector2((float) this.impactPerTier0.airEmissions / (float) tier0Max, 1);
        tier0GasEmission.anchorMin = new Vector2((float) this.impactPerTier0.airEmissions / (float) tier0Max, 0);
        tier0GasEmission.anchorMax = new Vector2(((float) this.impactPerTier0.airEmissions + (float) this.impactPerTier0.ghgs) / (float) tier0Max, 1);
        tier0LandUse.anchorMin = new Vector2(((float) this.impactPerTier0.airEmissions + (float) this.impactPerTier0.ghgs) / (float) tier0Max, 0);
        tier0LandUse.anchorMax = new Vector2(((float) this.impactPerTier0.airEmissions + (float) this.impactPerTier0.ghgs + (float) this.impactPerTier0.landUse) / (float) tier0Max, 1);
        tier0Waste.anchorMin = new Vector2(((float) this.impactPerTier0.airEmissions + (float) this.impactPerTier0.ghgs + (float) this.impactPerTier0.landUse) / (float) tier0Max, 0);
        tier0Waste.anchorMax = new Vector2(((float) this.impactPerTier0.airEmissions + (float) this.impactPerTier0.ghgs + (float) this.impactPerTier0.landUse + (float) this.impactPerTier0.waste) / (float) tier0Max, 1);
        tier0WaterPollution.anchorMin = new Vector2(((float) this.impactPerTier0.airEmissions + (float) this.impactPerTier0.ghgs + (float) this.impactPerTier0.landUse + (float) this.impactPerTier0.waste) / (float) tier0Max, 0);
        tier0WaterPollution.anchorMax = new Vector2(((float) this.impactPerTier0.airEmissions + (float) this.impactPerTier0.ghgs + (float) this.impactPerTier0.landUse + (float) this.impactPerTier0.waste + (float) this.impactPerTier0.waterPollution) / (float) tier0Max, 1);
        tier0WaterConsumption.anchorMin = new Vector2(((float) this.impactPerTier0.airEmissions + (float) this.impactPerTier0.ghgs + (float) this.impactPerTier0.landUse + (float) this.impactPerTier0.waste + (float) this.impactPerTier0.waterPollution) / (float) tier0Max, 0);
        // Pinned at 1 so the final segment closes the bar.
        tier0WaterConsumption.anchorMax = new Vector2(1, 1);

        // The label uses the same getSum as the denominator, formatted as the rounded value
        // followed by " €".
        this.tier0Panel.transform.GetChild(3).GetComponent<Text>().text = Math.Round(this.impactPerTier0.getSum(), 0) + " €";
        
        // The tier13 bar repeats the tier0 layout with its own values and total.
        RectTransform tier13AirEmission = (RectTransform) this.tier13Panel.transform.GetChild(2).GetChild(0).GetChild(0);
        RectTransform tier13GasEmission = (RectTransform) this.tier13Panel.transform.GetChild(2).GetChild(0).GetChild(1);
        RectTransform tier13LandUse = (RectTransform) this.tier13Panel.transform.GetChild(2).GetChild(0).GetChild(2);
        RectTransform tier13Waste = (RectTransform) this.tier13Panel.transform.GetChild(2).GetChild(0).GetChild(3);
        RectTransform tier13WaterPollution = (RectTransform) this.tier13Panel.transform.GetChild(2).GetChild(0).GetChild(4);
        RectTransform tier13WaterConsumption = (RectTransform) this.tier13Panel.transform.GetChild(2).GetChild(0).GetChild(5);

        tier13AirEmission.anchorMax = new Vector2((float) this.impactPerTier13.airEmissions / (float) tier13Max, 1);
        tier13GasEmission.anchorMin = new Vector2((float) this.impactPerTier13.airEmissions / (float) tier13Max, 0);
        tier13GasEmission.anchorMax = new Vector2(((float) this.impactPerTier13.airEmissions + (float) this.impactPerTier13.ghgs) / (float) tier13Max, 1);
        tier13LandUse.anchorMin = new Vector2(((float) this.impactPerTier13.airEmissions + (float) this.impactPerTier13.ghgs) / (float) tier13Max, 0);
        tier13LandUse.anchorMax = new Vector2(((float) this.impactPerTier13.airEmissions + (float) this.impactPerTier13.ghgs + (float) this.impactPerTier13.landUse) / (float) tier13Max, 1);
        tier13Waste.anchorMin = new Vector2(((float) this.impactPerTier13.airEmissions + (float) this.impactPerTier13.ghgs + (float) this.impactPerTier13.landUse) / (float) tier13Max, 0);
        tier13Waste.anchorMax = new Vector2(((float) this.impactPerTier13.airEmissions + (float) this.impactPerTier13.ghgs + (float) this.impactPerTier13.landUse + (float) this.impactPerTier13.waste) / (float) tier13Max, 1);
        tier13WaterPollution.anchorMin = new Vector2(((float) this.impactPerTier13.airEmissions + (float) this.impactPerTier13.ghgs + (float) this.impactPerTier13.landUse + (float) this.impactPerTier13.waste) / (float) tier13Max, 0);
        tier13WaterPollution.anchorMax = new Vector2(((float) this.impactPerTier13.airEmissions + (float) this.impactPerTier13.ghgs + (float) this.impactPerTier13.landUse + (float) this.impactPerTier13.waste + (float) this.impactPerTier13.waterPollution) / (float) tier13Max, 1);
        tier13WaterConsumption.anchorMin = new Vector2(((float) this.impactPerTier13.airEmissions + (float) this.impactPerTier13.ghgs + (float) this.impactPerTier13.landUse + (float) this.impactPerTier13.waste + (float) this.impactPerTier13.waterPollution) / (float) tier13Max, 0);
        tier13WaterConsumption.anchorMax = new Vector2(1, 1);

        this.tier13Panel.transform.GetChild(3).GetComponent<Text>().text = Math.Round(this.impactPerTier13.getSum(), 0) + " €";

        // The tier4 bar repeats the same layout once more.
        RectTransform tier4AirEmission = (RectTransform) this.tier4Panel.transform.GetChild(2).GetChild(0).GetChild(0);
        RectTransform tier4GasEmission = (RectTransform) this.tier4Panel.transform.GetChild(2).GetChild(0).GetChild(1);
        RectTransform tier4LandUse = (RectTransform) this.tier4Panel.transform.GetChild(2).GetChild(0).GetChild(2);
        RectTransform tier4Waste = (RectTransform) this.tier4Panel.transform.GetChild(2).GetChild(0).GetChild(3);
        RectTransform tier4WaterPollution = (RectTransform) this.tier4Panel.transform.GetChild(2).GetChild(0).GetChild(4);
        RectTransform tier4WaterConsumption = (RectTransform) this.tier4Panel.transform.GetChild(2).GetChild(0).GetChild(5);

        tier4AirEmission.anchorMax = new Vector2((float) this.impactPerTier4.airEmissions / (float) tier4Max, 1);
        tier4GasEmission.anchorMin = new Vector2((float) this.impactPerTier4.airEmissions / (float) tier4Max, 0);
        tier4GasEmission.anchorMax = new Vector2(((float) this.impactPerTier4.airEmissions + (float) this.impactPerTier4.ghgs) / (float) tier4Max, 1);
        tier4LandUse.anchorMin = new Vector2(((float) this.impactPerTier4.airEmissions + (float) this.impactPerTier4.ghgs) / (float) tier4Max, 0);
        tier4LandUse.anchorMax = new Vector2(((float) this.impactPerTier4.airEmissions + (float) this.impactPerTier4.ghgs + (float) this.impactPerTier4.landUse) / (float) tier4Max, 1);
        tier4Waste.anchorMin = new Vector2(((float) this.impactPerTier4.airEmissions + (float) this.impactPerTier4.ghgs + (float) this.impactPerTier4.landUse) / (float) tier4Max, 0);
        tier4Waste.anchorMax = new Vector2(((float) this.impactPerTier4.airEmissions + (float) this.impactPerTier4.ghgs + (float) this.impactPerTier4.landUse + (float) this.impactPerTier4.waste) / (float) tier4Max, 1);
        tier4WaterPollution.anchorMin = new Vector2(((float) this.impactPerTier4.airEmissions + (float) this.impactPerTier4.ghgs + (float) this.impactPerTier4.landUse + (float) this.impactPerTier4.waste) / (float) tier4Max, 0);
        tier4WaterPollution.anchorMax = new Vector2(((float) this.impactPerTier4.airEmissions + (float) this.impactPerTier4.ghgs + (float) this.impactPerTier4.landUse + (float) this.impactPerTier4.waste + (float) this.impactPerTier4.waterPollution) / (float) tier4Max, 1);
        tier4WaterConsumption.anchorMin = new Vector2(((float) this.impactPerTier4.airEmissions + (float) this.impactPerTier4.ghgs + (float) this.impactPerTier4.landUse + (float) this.impactPerTier4.waste + (float) this.impactPerTier4.waterPollution) / (float) tier4Max, 0);
        tier4WaterConsumption.anchorMax = new Vector2(1, 1);

        this.tier4Panel.transform.GetChild(3).GetComponent<Text>().text = Math.Round(this.impactPerTier4.getSum(), 0) + " €";

        // Pushes the per-tier pie dataset unchanged, as the indicator bar method also does.
        this.globalImpactPerTierChart.SetValues(ref this.dataSetGlobalImpactPerTier);

        this.title.text = "TIER IMPACT DETAIL";
    }
}
