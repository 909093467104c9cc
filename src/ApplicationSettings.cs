/// <summary>
/// Holds a Twitter user name and password in static, app-wide fields.
/// </summary>
public class ApplicationSettings
{
    public static string TwitterUserName = "";
    
    public static string TwitterPassword = "";
}
