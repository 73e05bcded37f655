/*
 * Holds one clan donation record, built from explicit values or from a JSON reader's Date and
 * Donator fields.
 */
using BRIVETO.Json;

public class DonationInfo
{
    public string _id;
    public double _date;
    public string _donator;
    
    public DonationInfo(string id, double date, string donator)
    {
        _id = id;
        _date = date;
        _donator = donator;
    }

    public DonationInfo(JsonReader reader, string id)
    {
        _id = id;
        _date = reader.GetDouble("Date");
        _donator = reader.GetString("Donator");
    }
}
