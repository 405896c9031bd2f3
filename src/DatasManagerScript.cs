/*
 * Loads the product impact table from a semicolon-separated text asset on Start and builds an
 * in-memory tree. Products hold components, components hold materials, materials hold production
 * countries, and products also hold manufacturing regions and a tier 0 total. Each row is routed
 * by its region and component columns, and the matching nodes are found or created by name. The
 * row's value is then added to one impact field, so rows that share a path accumulate. Other
 * scripts read the tree through selectedProduct, and GiveCountryCode maps a country name to its
 * code from a second file.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using System.Text.RegularExpressions;

public class DatasManagerScript : MonoBehaviour
{
    public List<Product> productsList = new List<Product>();
    public List<PMaterial> materialsList = new List<PMaterial>();
    /// <summary>
    /// Rows are lines of eight semicolon-separated fields: product, component, material, region,
    /// country, impact group, tier and value.
    /// </summary>
    public TextAsset productsFile;

    //  Countries infos
    public TextAsset countriesFile;
    /// <summary>
    /// Each line holds a country name and its code separated by a semicolon; only GiveCountryCode
    /// reads it.
    /// </summary>
    public TextAsset countriesCodeFile;
    //
    public Product selectedProduct; //  use this for individual path access

    // Use this for initialization
    void Start () {
        readAllDatas();
    }

    private void readAllDatas()
    {
        string line;
        string[] lines = Regex.Split(productsFile.text, "\n");
        // The last piece of the split is skipped; when the text ends with a newline that piece is
        // empty. Lines keep any carriage return, which is why some fields are TrimEnd'ed.
        for (int i = 0; i < lines.Length - 1; i++)
        {
            line = lines[i];
            // Every line needs at least eight fields; a shorter one throws
            // IndexOutOfRangeException and stops loading for the rest of the file.
            var fields = Regex.Split(line, ";");
            string productName = fields[0];
            string componentName = fields[1];
            string materialName = fields[2].TrimEnd();
            string materialManufacturingRegion = fields[3];
            string materialCountryName = fields[4];
            string impactGroup = fields[5];
            string tierName = fields[6].TrimEnd();
            // Accepts a decimal comma: "12,5" becomes "12.5" and parses as 12.5 whatever the
            // device culture is. Text that is not a number throws FormatException.
            decimal impactValue = decimal.Parse(fields[7].Replace(",", ".").TrimEnd(), System.Globalization.CultureInfo.InvariantCulture);
            if(productName == "Jacket" && componentName == "Inner Lining" && materialName == "Cotton" && materialCountryName == "India" 
                && impactGroup == "Water consumption")
            {
                Debug.Log("WATER CONSUMPTION FOR TARGET : Tier : ["+tierName+"] [" + impactValue+"]");
            }
            // A region of "NA" marks a tier 0 row added to the product itself. A region with
            // component "NA" is a manufacturing row for that region. Otherwise the row belongs to
            // a material in a country under a component.
            if (materialManufacturingRegion != "NA")
            {
                if (componentName != "NA")
                {
                    Product product = this.processProduct(productName);
                    ProductComponent productComponent = this.processProductComponent(componentName, product);
                    PMaterial material = this.processMaterial(materialName, productComponent);
                    Country materialCountry = this.processMaterialCountry(material, materialCountryName);
                    this.processMaterialCountryImpact(materialCountry, tierName, impactGroup, impactValue);
                } else
                {
                    Product product = this.processProduct(productName);
                    Country region = this.processManufacturingRegion(product, materialManufacturingRegion);
                    this.processManufacturingImpact(region, tierName, impactGroup, impactValue);
                }
            } else //  TIER 0
            {
                Product product = this.processProduct(productName);
                this.processTier0Datas(product, impactGroup, impactValue);
            }
        }
    }

    /// <summary>
    /// Compares names case-insensitively and keeps scanning, so when several lines match the last
    /// one wins. Returns an empty string when none matches. The code is TrimEnd'ed to drop a
    /// trailing carriage return.
    /// </summary>
    public string GiveCountryCode(string countryName)
    {
        string line;
        string countryCode = string.Empty;
        string[] lines = Regex.Split(countriesCodeFile.text, "\n");
        for (int i = 0; i < lines.Length - 1; i++)
        {
            line = lines[i];
            var fields = Regex.Split(line, ";");
            if (fields[0].ToLower() == countryName.ToLower())
            {
                countryCode = fields[1].TrimEnd();
            }
        }
        return countryCode;
    }

    /// <summary>
    /// Find-or-add by name: a new Product is only added when no entry has that name, and the stored
    /// instance is returned. Later rows for the same product therefore update the same object.
    /// Because each name is added once, Single finds exactly one match.
    /// </summary>
    private Product processProduct(string productName)
    {
        Product product = new Product(productName);
        if (!productsList.Any(x => x.name == product.name))
        {
            productsList.Add(product);
        }
        return productsList.Single(x => x.name == productName);
    }
    private ProductComponent processProductComponent(string componentName, Product product)
    {
        ProductComponent pc = new ProductComponent(componentName);
        if (!product.components.Any(x => x.name == pc.name))
        {
            product.components.Add(pc);
        }
        return product.components.Single(x => x.name == pc.name); //  better than find
    }
    /// <summary>
    /// Trims the name on both sides before matching, so " Cotton" and "Cotton" share one entry
    /// under the component.
    /// </summary>
    private PMaterial processMaterial(string materialName, ProductComponent pc)
    {
        PMaterial material = new PMaterial(materialName.Trim());
        if (!pc.materials.Any(x => x.name == material.name))
        {
            pc.materials.Add(material);
        }
        return pc.materials.Single(x => x.name == material.name); //  better than find
    }
    private Country processMaterialCountry(PMaterial material, string countryName)
    {
        Country country = new Country(countryName);
        if (!material.productionCountries.Any(x => x.name == country.name))
        {
            material.productionCountries.Add(country);
        }
        country = material.productionCountries.Single(x => x.name == countryName); //  better than find
        return country;
    }
    private Country processManufacturingRegion(Product product, string regionName)
    {
        Country region = new Country(regionName);
        if (!product.manufacturingRegions.Any(x => x.name == region.name))
        {
            product.manufacturingRegions.Add(region);
        }
        region = product.manufacturingRegions.Single(x => x.name == regionName); //  better than find
        return region;
    }
    /// <summary>
    /// Adds to the running tier 0 totals, so repeated rows for the same group sum up. An impact
    /// group other than the six listed is ignored.
    /// </summary>
    private void processTier0Datas(Product product, string impactGroup, decimal impactValue)
    {
        switch (impactGroup)
        {
            case "Air emissions":
                product.tier0Impact.airEmissions += impactValue;
                break;
            case "Land use":
                product.tier0Impact.landUse += impactValue;
                break;
            case "Carbon emissions":
                product.tier0Impact.ghgs += impactValue;
                break;
            case "Waste":
                product.tier0Impact.waste += impactValue;
                break;
            case "Water consumption":
                product.tier0Impact.waterConsumption += impactValue;
                break;
            case "Water pollution":
                product.tier0Impact.waterPollution += impactValue;
                break;
            default:
                break;
        }
    }
    private void processManufacturingImpact(Country region, string tier, string impactGroup, decimal impactValue)
    {
        EnvironmentalImpacts environmentalImpactObject;
        // Only the exact string "Tier 1-3" selects tier13Impact; any other tier text, including an
        // empty one, goes to tier4Impact.
        if (tier == "Tier 1-3")
        {
            environmentalImpactObject = region.tier13Impact;
        }
        else
        {
            environmentalImpactObject = region.tier4Impact;
        }
        switch (impactGroup)
        {
            case "Air emissions":
                environmentalImpactObject.airEmissions += impactValue;
                break;
            case "Land use":
                environmentalImpactObject.landUse += impactValue;
                break;
            case "Carbon emissions":
                environmentalImpactObject.ghgs += impactValue;
                break;
            case "Waste":
                environmentalImpactObject.waste += impactValue;
                break;
            case "Water consumption":
                environmentalImpactObject.waterConsumption += impactValue;
                break;
            case "Water pollution":
                environmentalImpactObject.waterPollution += impactValue;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Same tier and group rules as processManufacturingImpact, applied here to the per-country
    /// totals of a material.
    /// </summary>
    private void processMaterialCountryImpact(Country materialCountry, string tier, string impactGroup, decimal impactValue)
    {
        EnvironmentalImpacts environmentalImpactObject;
        if (tier == "Tier 1-3")
        {
            environmentalImpactObject = materialCountry.tier13Impact;
        } else
        {
            environmentalImpactObject = materialCountry.tier4Impact;
        }
        switch (impactGroup)
        {
            case "Air emissions":
                environmentalImpactObject.airEmissions += impactValue;
                break;
            case "Land use":
                environmentalImpactObject.landUse += impactValue;
                break;
            case "Carbon emissions":
                environmentalImpactObject.ghgs += impactValue;
                break;
            case "Waste":
                environmentalImpactObject.waste += impactValue;
                break;
            case "Water consumption":
                environmentalImpactObject.waterConsumption += impactValue;
                break;
            case "Water pollution":
                environmentalImpactObject.waterPollution += impactValue;
                break;
            default:
                break;
        }
    }
    // Update is called once per frame
    void Update () {
		
	}
}
