/*
 * Plain data holder with twenty-five public string fields, col1 through col25, and no behaviour of
 * its own; it does not derive from MonoBehaviour.
 */
using UnityEngine;

public class BestChoiceColumns{
	public string col1;
	public string col2;
	public string col3;
	public string col4;
	public string col5;
	public string col6;
	public string col7;
	public string col8;
	public string col9;
	public string col10;
	public string col11;
	public string col12;
	public string col13;
	public string col14;
	public string col15;
	public string col16;
	public string col17;
	public string col18;
	public string col19;
	public string col20;
	public string col21;
	public string col22;
	public string col23;
	public string col24;
	public string col25;
}
