using System;

namespace BranoZa.Components.CommonUI
{
    /// <summary>
    /// 스크롤이 있는 PanelControl이 구현해야 하는 인터페이스
    /// </summary>
    public interface IScrollPanelControl
    {
        /// <summary>
        /// 스크롤 값이 변경되면 발생되는 이벤트
        /// </summary>
        event EventHandler ScrollValueChanged;

        /// <summary>
        /// 스크롤 정보가 갱신되면 발생되는 이벤트
        /// </summary>
        event EventHandler ScrollUpdated;


        /// <summary>
        /// Tells callers whether this panel works through the Win32 API. It is a method rather than
        /// a property, so an implementation may work it out on each call, and callers should not
        /// assume the answer stays the same across calls.
        /// </summary>
        bool UseWIN32API();

        /// <summary>
        /// 현재 스크롤 값을 반환한다.
        /// </summary>
        int GetScrollValue();

        /// <summary>
        /// 스크롤 값의 최솟값을 반환한다.
        /// </summary>
        int GetScrollMinimum();

        /// <summary>
        /// 스크롤 값의 최댓값을 반환한다.
        /// </summary>
        int GetScrollMaximum();

        /// <summary>
        /// 스크롤 페이지 단위를 반환한다.
        /// </summary>
        uint GetPageStep();

        /// <summary>
        /// 스크롤 줄 단위를 반환한다.
        /// </summary>
        uint GetLineStep();

        /// <summary>
        /// 스크롤 값을 설정한다.
        /// </summary>
        void SetScrollValue(int value);

    } // interface IScrollPanelControl

} // namespace BranoZa.Components.CommonUI
