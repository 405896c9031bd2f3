/*
 * Loads a semicolon-separated recommendation table from a text asset and uses it to turn a product
 * configuration into a recommended one. ReadBestChoice runs from Start and sorts each row into one
 * of four lists by its first column. GetBestChoice then picks a handler by the product's name.
 * Each handler reads the current material and country of every component, plus the manufacturing
 * region, from the input product. It finds the first row whose input columns equal them and
 * applies that row's output columns to a copy of the product. The rows must be loaded before
 * GetBestChoice is called, and every name a matched row gives must exist in the copy's option
 * lists.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class BestChoiceManagerScript : MonoBehaviour
{
    /// <summary>
    /// A public field, so Unity serializes it and it can be assigned in the Inspector;
    /// ReadBestChoice reads its whole text.
    /// </summary>
    public TextAsset bestChoiceFile;
    public Product selectedProduct;

    /// <summary>
    /// Each list holds only rows whose col1 equals its product name, in file order. In every row
    /// col12 is the current manufacturing region to match and col25 the recommended one. Columns 2
    /// to 11 hold material/country pairs to match and columns 15 to 24 the pairs to apply, and each
    /// handler picks which pairs it uses.
    /// </summary>
    public List<BestChoiceColumns> bestChoicesDatasJacket = new List<BestChoiceColumns>();
    public List<BestChoiceColumns> bestChoicesDatasRing = new List<BestChoiceColumns>();
    public List<BestChoiceColumns> bestChoicesDatasShoe = new List<BestChoiceColumns>();
    public List<BestChoiceColumns> bestChoicesDatasHandbag = new List<BestChoiceColumns>();

    /// <summary>
    /// GetBestChoice relies on the lists filled here; calling ReadBestChoice a second time appends
    /// every row again.
    /// </summary>
    void Start()
    {
        ReadBestChoice();
    }

    void Update()
    {

    }

    public void ReadBestChoice()
    {
        // For files with CRLF line endings each piece keeps a trailing '\r'; the TrimEnd calls
        // below strip it.
        string[] lines = bestChoiceFile.text.Split('\n');

        // Length - 1 skips the piece after the final '\n': for text "a\nb\n", Split gives three
        // pieces, the last one empty, and only the two rows are read.
        for (int i = 0; i < lines.Length - 1; i++)
        {
            var line = lines[i];

            // A semicolon has no special meaning in a regex, so this splits at every ';'. A line
            // with fewer than 25 fields throws IndexOutOfRangeException at the first missing
            // index, and any fields past the 25th are ignored.
            string[] d = Regex.Split(line, ";");

            BestChoiceColumns b = new BestChoiceColumns();
            // TrimEnd removes trailing whitespace but keeps leading spaces, so a field " Ring"
            // would not match the names below.
            b.col1 = d[0].TrimEnd();
            b.col2 = d[1].TrimEnd();
            b.col3 = d[2].TrimEnd();
            b.col4 = d[3].TrimEnd();
            b.col5 = d[4].TrimEnd();
            b.col6 = d[5].TrimEnd();
            b.col7 = d[6].TrimEnd();
            b.col8 = d[7].TrimEnd();
            b.col9 = d[8].TrimEnd();
            b.col10 = d[9].TrimEnd();
            b.col11 = d[10].TrimEnd();
            b.col12 = d[11].TrimEnd();
            b.col13 = d[12].TrimEnd();
            b.col14 = d[13].TrimEnd();
            b.col15 = d[14].TrimEnd();
            b.col16 = d[15].TrimEnd();
            b.col17 = d[16].TrimEnd();
            b.col18 = d[17].TrimEnd();
            b.col19 = d[18].TrimEnd();
            b.col20 = d[19].TrimEnd();
            b.col21 = d[20].TrimEnd();
            b.col22 = d[21].TrimEnd();
            b.col23 = d[22].TrimEnd();
            b.col24 = d[23].TrimEnd();
            b.col25 = d[24].TrimEnd();

            // Rows whose col1 is none of these four exact, case-sensitive names are dropped.
            if (b.col1 == "Ring")
            {
                bestChoicesDatasRing.Add(b);
            }
            else if (b.col1 == "Jacket")
            {
                bestChoicesDatasJacket.Add(b);
            }
            else if (b.col1 == "Handbag")
            {
                bestChoicesDatasHandbag.Add(b);
            }
            else if (b.col1 == "Shoe")
            {
                bestChoicesDatasShoe.Add(b);
            }
        }
    }

    public Product GetBestChoice(Product p)
    {
        // Each list holds only rows whose col1 equals the list's product name, so the p.name ==
        // x.col1 test inside each handler always holds when the handler is reached from here.
        switch (p.name) {
            case "Handbag":
                return this.BestChoiceHandbag(p);
            case "Jacket" :
                return this.BestChoiceJacket(p);                
            case "Ring" :
                return this.BestChoiceRing(p);
            case "Shoe" :
                return this.BestChoiceShoe(p);
            default:
                // A product name without a table gets a plain copy; the four handlers make their
                // own copy.
                return new Product(p);
        }
    }

    public Product BestChoiceRing(Product p)
    {
        // Lookups below read the input product p, while the recommendation is written onto newP.
        Product newP = new Product(p);
        // First throws InvalidOperationException if the product has no component with this name.
        ProductComponent band = p.components.First(x => x.name == "Band");
        ProductComponent stone = p.components.First(x => x.name == "Stone");

        Debug.Log("Component : " + band.name + ". mat : " + band.selectedMaterial.name + ". country : " + band.selectedMaterial.selectedCountry.name);
        Debug.Log("Component : " + stone.name + ". mat : " + stone.selectedMaterial.name + ". country : " + stone.selectedMaterial.selectedCountry.name);

        Debug.Log("BDC SIZE : " + bestChoicesDatasRing.Count);

        // A ring row matches on the band pair (col2, col3), the stone pair (col4, col5) and the
        // region (col12); columns 6 to 11 are not compared. FirstOrDefault yields null when no row
        // matches, and the first later bcc access then throws NullReferenceException.
        BestChoiceColumns bcc = bestChoicesDatasRing.FirstOrDefault(x => p.name == x.col1 && band.selectedMaterial.name == x.col2 && band.selectedMaterial.selectedCountry.name == x.col3 && stone.selectedMaterial.name == x.col4 && stone.selectedMaterial.selectedCountry.name == x.col5 && p.selectedManufacturingRegion.name == x.col12);

        // This loops over the copy's components, so the selection is set on newP's objects. Each
        // name is looked up first among the component's own materials and then among that
        // material's production countries. First throws if the table names an option that isn't
        // offered.
        foreach (ProductComponent pc in newP.components)
        {
            if (pc.name.Equals("Band"))
            {
                PMaterial pm = pc.materials.First(x => x.name == bcc.col15);
                Country c = pm.productionCountries.First(x => x.name == bcc.col16);

                // The country is set on the material object and that material then becomes the
                // component's selection, so both come from newP's lists.
                pm.selectedCountry = c;
                pc.selectedMaterial = pm;

                Debug.Log("Band mat + country : " + pm.name + " " + c.name);
            }
            else if (pc.name.Equals("Stone"))
            {
                PMaterial pm = pc.materials.First(x => x.name == bcc.col17);
                Country c = pm.productionCountries.First(x => x.name == bcc.col18);

                pm.selectedCountry = c;
                pc.selectedMaterial = pm;

                Debug.Log("Stone mat + country : " + pm.name + " " + c.name);
            }
        }

        // col25 must name one of the copy's manufacturing regions, or First throws.
        Country mf = newP.manufacturingRegions.First(x => x.name == bcc.col25);

        newP.selectedManufacturingRegion = mf;

        return newP;
    }

    public Product BestChoiceShoe(Product p)
    {
        Product newP = new Product(p);

        Debug.Log("Prod : " + p.name);

        foreach (ProductComponent pc in p.components)
        {
            Debug.Log("Comp : " + pc.name);
        }

        /*Comp : Upper
        Comp : Lining
        Comp : Sole
        Comp : Laces*/

        ProductComponent leather = p.components.First(x => x.name == "Upper");
        Debug.Log("Component : " + leather.name + ". mat : " + leather.selectedMaterial.name + ". country : " + leather.selectedMaterial.selectedCountry.name);

        ProductComponent fabric = p.components.First(x => x.name == "Lining");
        Debug.Log("Component : " + fabric.name + ". mat : " + fabric.selectedMaterial.name + ". country : " + fabric.selectedMaterial.selectedCountry.name);

        ProductComponent sole = p.components.First(x => x.name == "Sole");
        Debug.Log("Component : " + sole.name + ". mat : " + sole.selectedMaterial.name + ". country : " + sole.selectedMaterial.selectedCountry.name);

        ProductComponent laces = p.components.First(x => x.name == "Laces");
        Debug.Log("Component : " + laces.name + ". mat : " + laces.selectedMaterial.name + ". country : " + laces.selectedMaterial.selectedCountry.name);

        // A shoe row matches Upper on col2 and col3, Lining on col4 and col5, Sole on col8 and
        // col9, Laces on col10 and col11, and the region on col12; col6 and col7 are not compared.
        // First throws when no row matches, and with duplicate matches the earliest row in the
        // file wins.
        BestChoiceColumns bcc = bestChoicesDatasShoe.First(x => p.name == x.col1 && leather.selectedMaterial.name == x.col2 && leather.selectedMaterial.selectedCountry.name == x.col3 && fabric.selectedMaterial.name == x.col4 && fabric.selectedMaterial.selectedCountry.name == x.col5 && sole.selectedMaterial.name == x.col8 && sole.selectedMaterial.selectedCountry.name == x.col9 && laces.selectedMaterial.name == x.col10 && laces.selectedMaterial.selectedCountry.name == x.col11 && p.selectedManufacturingRegion.name == x.col12);

        Debug.Log("Best Choice ring : " + bcc.col15 + " " + bcc.col16 + " " + bcc.col17 + " " + bcc.col18);

        // Output pairs for shoes are Upper on col15 and col16, Lining on col17 and col18, Sole on
        // col21 and col22, and Laces on col23 and col24; col19 and col20 are not read here.
        foreach (ProductComponent pc in newP.components)
        {
            if (pc.name.Equals("Upper"))
            {
                PMaterial pm = pc.materials.First(x => x.name == bcc.col15);
                Country c = pm.productionCountries.First(x => x.name == bcc.col16);

                pm.selectedCountry = c;
                pc.selectedMaterial = pm;
            }
            else if (pc.name.Equals("Lining"))
            {
                PMaterial pm = pc.materials.First(x => x.name == bcc.col17);
                Country c = pm.productionCountries.First(x => x.name == bcc.col18);

                pm.selectedCountry = c;
                pc.selectedMaterial = pm;
            }
            else if (pc.name.Equals("Sole"))
            {
                PMaterial pm = pc.materials.First(x => x.name == bcc.col21);
                Country c = pm.productionCountries.First(x => x.name == bcc.col22);

                pm.selectedCountry = c;
                pc.selectedMaterial = pm;
            }
            else if (pc.name.Equals("Laces"))
            {
                PMaterial pm = pc.materials.First(x => x.name == bcc.col23);
                Country c = pm.productionCountries.First(x => x.name == bcc.col24);

                pm.selectedCountry = c;
                pc.selectedMaterial = pm;
            }
        }

        Country mf = newP.manufacturingRegions.First(x => x.name == bcc.col25);

        newP.selectedManufacturingRegion = mf;

        return newP;
    }

    public Product BestChoiceJacket(Product p)
    {
        Product newP = new Product(p);

        Debug.Log("Prod : " + p.name);

        foreach (ProductComponent pc in p.components)
        {
            Debug.Log("Comp : " + pc.name);
        }

        /*Comp : Main Fabric
        Comp : Inner Lining
        Comp : Buttons*/

        ProductComponent mainFabric = p.components.First(x => x.name == "Main Fabric");
        ProductComponent inner = p.components.First(x => x.name == "Inner Lining");
        ProductComponent buttons = p.components.First(x => x.name == "Buttons");

        // A jacket row matches Main Fabric on col2 and col3, Inner Lining on col4 and col5,
        // Buttons on col6 and col7, and the region on col12; columns 8 to 11 are not compared.
        // First throws when no row matches.
        BestChoiceColumns bcc = bestChoicesDatasJacket.First(x => p.name == x.col1 && mainFabric.selectedMaterial.name == x.col2 && mainFabric.selectedMaterial.selectedCountry.name == x.col3 && inner.selectedMaterial.name == x.col4 && inner.selectedMaterial.selectedCountry.name == x.col5 && buttons.selectedMaterial.name == x.col6 && buttons.selectedMaterial.selectedCountry.name == x.col7 && p.selectedManufacturingRegion.name == x.col12);

        Debug.Log("Best Choice ring : " + bcc.col15 + " " + bcc.col16 + " " + bcc.col17 + " " + bcc.col18);

        // Output pairs are col15 and col16, col17 and col18, then col19 and col20. A component
        // with any other name keeps whatever selection the copy was built with.
        foreach (ProductComponent pc in newP.components)
        {
            if (pc.name.Equals("Main Fabric"))
            {
                PMaterial pm = pc.materials.First(x => x.name == bcc.col15);
                Country c = pm.productionCountries.First(x => x.name == bcc.col16);

                pm.selectedCountry = c;
                pc.selectedMaterial = pm;
            }
            else if (pc.name.Equals("Inner Lining"))
            {
                PMaterial pm = pc.materials.First(x => x.name == bcc.col17);
                Country c = pm.productionCountries.First(x => x.name == bcc.col18);

                pm.selectedCountry = c;
                pc.selectedMaterial = pm;
            }
            else if (pc.name.Equals("Buttons"))
            {
                PMaterial pm = pc.materials.First(x => x.name == bcc.col19);
                Country c = pm.productionCountries.First(x => x.name == bcc.col20);

                pm.selectedCountry = c;
                pc.selectedMaterial = pm;
            }
        }

        Country mf = newP.manufacturingRegions.First(x => x.name == bcc.col25);

        newP.selectedManufacturingRegion = mf;

        return newP;
    }

    public Product BestChoiceHandbag(Product p)
    {
        Product newP = new Product(p);

        Debug.Log("Prod : " + p.name);

        foreach (ProductComponent pc in p.components)
        {
            Debug.Log("Comp : " + pc.name);
        }

        /*Comp : Main material
        Comp : Lining
        Comp : Bag Hardware*/

        ProductComponent mainMat = p.components.First(x => x.name == "Main material");
        ProductComponent lining = p.components.First(x => x.name == "Lining");
        ProductComponent hardware = p.components.First(x => x.name == "Bag Hardware");

        // A handbag row matches Main material on col2 and col3, Lining on col4 and col5, Bag
        // Hardware on col6 and col7, and the region on col12; columns 8 to 11 are not compared.
        // First throws when no row matches.
        BestChoiceColumns bcc = bestChoicesDatasHandbag.First(x => p.name == x.col1 && mainMat.selectedMaterial.name == x.col2 && mainMat.selectedMaterial.selectedCountry.name == x.col3 && lining.selectedMaterial.name == x.col4 && lining.selectedMaterial.selectedCountry.name == x.col5 && hardware.selectedMaterial.name == x.col6 && hardware.selectedMaterial.selectedCountry.name == x.col7 && p.selectedManufacturingRegion.name == x.col12);

        Debug.Log("Best Choice ring : " + bcc.col15 + " " + bcc.col16 + " " + bcc.col17 + " " + bcc.col18);

        // Output pairs are col15 and col16, col17 and col18, then col19 and col20. Component names
        // are compared exactly, so "Main material" must keep its lower-case m to be updated.
        foreach (ProductComponent pc in newP.components)
        {
            if (pc.name.Equals("Main material"))
            {
                PMaterial pm = pc.materials.First(x => x.name == bcc.col15);
                Country c = pm.productionCountries.First(x => x.name == bcc.col16);

                pm.selectedCountry = c;
                pc.selectedMaterial = pm;
            }
            else if (pc.name.Equals("Lining"))
            {
                PMaterial pm = pc.materials.First(x => x.name == bcc.col17);
                Country c = pm.productionCountries.First(x => x.name == bcc.col18);

                pm.selectedCountry = c;
                pc.selectedMaterial = pm;
            }
            else if (pc.name.Equals("Bag Hardware"))
            {
                PMaterial pm = pc.materials.First(x => x.name == bcc.col19);
                Country c = pm.productionCountries.First(x => x.name == bcc.col20);

                pm.selectedCountry = c;
                pc.selectedMaterial = pm;
            }
        }

        // The recommended region in col25 replaces the copy's selected region; the input product's
        // selection is only read.
        Country mf = newP.manufacturingRegions.First(x => x.name == bcc.col25);

        newP.selectedManufacturingRegion = mf;

        return newP;
    }
}
