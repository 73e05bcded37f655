/*
 * A CSV row type whose key is the "id" column, read into Id.
 */
using BRIVETO.Csv;
using BRIVETO.Csv.Database;
using BRIVETO.Json;

[System.Serializable]
public class ObjectCsv : BaseCsv
{
	[CsvHeader("id"), CsvKey] public readonly string Id;}
