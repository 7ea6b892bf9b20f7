/// <summary>
/// Plain record for one promoted app, filled field by field by PromoteAppManager's reply parser.
/// </summary>
public class AppInfo {
    public string projectID;
    public string projectName;
    public string storeLink;
    public string iconLink;
    public string description;
}
