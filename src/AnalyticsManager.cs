using UnityEngine;
using Firebase.Analytics;
/// <summary>
/// 각종 애널리틱스 관리하는 매니저
/// </summary>
/// 
public class AnalyticsManager : Singleton<AnalyticsManager>
{
    /// <summary>
    /// 퀴즈 넘버에 따른 로그
    /// </summary>
    public void SetQuizNumLog(int quizNum)
    {
        // ClearQuizNum 이벤트 매개변수로 "Android" String, quizNum Int 로그 쌓음
        FirebaseAnalytics.LogEvent("ClearQuizNum", "Android", quizNum);
    }
}
