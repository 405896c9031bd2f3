/*
 * Holds six decimal impact categories and lets them be copied, summed field by field across
 * instances, logged, and collapsed into one unweighted total.
 */
using UnityEngine;

public class EnvironmentalImpacts
{
    public decimal landUse;
    public decimal airEmissions;
    public decimal waterConsumption;
    public decimal ghgs;
    public decimal waste;
    public decimal waterPollution;

    public EnvironmentalImpacts()
    {

    }
    /// <summary>
    /// Copies each of the six fields from e; passing null throws NullReferenceException.
    /// </summary>
    public EnvironmentalImpacts(EnvironmentalImpacts e)
    {
        //copy
        this.landUse = e.landUse;
        this.airEmissions = e.airEmissions;
        this.waterConsumption = e.waterConsumption;
        this.ghgs = e.ghgs;
        this.waste = e.waste;
        this.waterPollution = e.waterPollution;
    }

    /// <summary>
    /// Adds each category of impact into this instance in place, leaving impact itself unchanged.
    /// </summary>
    public void addImpacts(EnvironmentalImpacts impact)
    {
        this.landUse += impact.landUse;
        this.airEmissions += impact.airEmissions;
        this.waterConsumption += impact.waterConsumption;
        this.ghgs += impact.ghgs;
        this.waste += impact.waste;
        this.waterPollution += impact.waterPollution;
    }

    public void printDatas()
    {
        Debug.Log("land use : " + this.landUse);
        Debug.Log("air emissions : " + this.airEmissions);
        Debug.Log("water consumption : " + this.waterConsumption);
        Debug.Log("ghgs : " + this.ghgs);
        Debug.Log("waste : " + this.waste);
        Debug.Log("water pollution : " + this.waterPollution);
    }

    /// <summary>
    /// Plain unweighted sum of all six fields, for example landUse 2 and ghgs 3 with the rest 0
    /// gives 5.
    /// </summary>
    public decimal getSum()
    {
        return (this.landUse + this.airEmissions + this.waterConsumption + this.ghgs + this.waste + this.waterPollution);
    }

}
