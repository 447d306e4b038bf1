namespace BranoZa.Components.CommonUI
{
    /// <summary>
    /// 네비게이션 이벤트 유형
    /// </summary>
    public enum NavigateEvent
    {
        /// <summary>
        /// GoBack has the value 0, so an unset or default NavigateEvent reads as GoBack.
        /// </summary>
        GoBack,
        GoForward,
        GoHome,
        Refresh
    }

    /// <summary>
    /// 네비게이션 이벤트 핸들러
    /// </summary>
    public delegate void NavigateEventHandler(object sender, NavigateEventArgs e);

} // namespace BranoZa.Components.CommonUI
