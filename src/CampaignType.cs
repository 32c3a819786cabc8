/// <summary>
/// The campaign a Cat carries in its CampaignType field, None by default.
/// </summary>
public enum CampaignType { None, Attacking }
