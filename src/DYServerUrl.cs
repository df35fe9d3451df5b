/// <summary>
/// Holds the endpoint addresses for each server call in pairs, a QA address and a release address
/// for the same path. Callers such as DYSeasonReceiveRewardsServer.GetReqUrl choose one with
/// MainApp.MainUtils.IsDebugOpen. The season and time entries are const and get compiled into
/// callers, while the mail entries are static fields that can be reassigned at run time.
/// </summary>
public class DYServerUrl
{
    public const string WebUnixTimeUrlQA = "https://qa-api.example/storage/api/v1/get_st";
    public const string WebUnixTimeUrlRelease = "https://live-api.example/storage/api/v1/get_st";

    public const string SeasonDataUrlQA = "https://qa-api.example/zw2/season/open";
    public const string SeasonDataUrlRelease = "https://live-api.example/zw2/season/open";

    public const string SeasonChangeScoreUrlQA = "https://qa-api.example/zw2/season/updateScore";
    public const string SeasonChangeScoreUrlRelease = "https://live-api.example/zw2/season/updateScore";

    public const string SeasonReceiveRewardsUrlQA = "https://qa-api.example/zw2/season/receiveRewards";
    public const string SeasonReceiveRewardsUrlRelease = "https://live-api.example/zw2/season/receiveRewards";
    public static string MailUrlQA = "https://qa-api.example/global/mail/v1/get_user_mail_info";
    public static string MailUrlRelease = "https://live-api.example/global/mail/v1/get_user_mail_info";
    public static string MailUrlInvalidQA = "https://qa-api.example/global/mail/v1/draw_user_mail_reward";
    public static string MailUrlInvalidRelease = "https://live-api.example/global/mail/v1/draw_user_mail_reward";
}
