/// <summary>
/// Plain data holder pairing a name with a phone number string.
/// </summary>
public class Contact
{
    public string name { get; set; }
    public string phone { get; set; }
}
