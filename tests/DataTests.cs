using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules of the impact file's reading, through DatasManagerScript started by the frame loop.</summary>
public class DataTests
{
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

    [Fact]
    public void ImpactFileBuildsTheProductTreeSummingRepeatedRows()
    {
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
        Assert.Equal(new[] { "Italy", "Peru" }, gold.productionCountries.Select(c => c.name));
        Assert.Equal(3.25m, gold.productionCountries[0].tier13Impact.ghgs);
        Assert.Equal(5m, gold.productionCountries[1].tier4Impact.waterPollution);
    }
}
