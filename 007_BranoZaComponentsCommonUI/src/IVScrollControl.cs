using System;

namespace BranoZa.Components.CommonUI
{
    /// <summary>
    /// 세로 스크롤바가 포함된 컨트롤이 구현해야하는 인터페이스
    /// </summary>
    public interface IVScrollControl
    {
        /// <summary>
        /// 스크롤값이 갱신되어야 함을 전달하는 이벤트 
        /// </summary>
        event EventHandler VScrollUpdate;

        /// <summary>
        /// 스크롤 값이 변경됨을 전달하는 이벤트 
        /// </summary>
        event EventHandler VScrollValueChange;

        /// <summary>
        /// 표시화가 변경되었음을 전달하는 이벤트 
        /// </summary>
        event EventHandler VScrollLayoutChange;

        /// <summary>
        /// 표시 여부가 변경되었음을 전달하는 이벤트 
        /// </summary>
        event EventHandler VScrollVisibleChange;

        /// <summary>
        /// 스크롤바의 값을 반환한다.
        /// </summary>
        int GetVScrollValue();

        /// <summary>
        /// 스크롤바의 최소값을 반환한다.
        /// </summary>
        int GetVScrollMinimum();

        /// <summary>
        /// 스크롤바의 최대값을 반환한다.
        /// </summary>
        int GetVScrollMaximum();

        /// <summary>
        /// 스크롤바의 PageStep을 반환한다.
        /// </summary>
        uint GetVScrollPageStep();

        /// <summary>
        /// 스크롤바의 LineStep을 반환한다.
        /// </summary>
        uint GetVScrollLineStep();

        /// <summary>
        /// 스크롤바의 값을 변경한다.
        /// </summary>
        void SetVScrollValue(int value);

        /// <summary>
        /// 스크롤바의 작동 단위를 변경한다.
        /// </summary>
        void SetVScrollDisplayLineCount(uint count);

        /// <summary>
        /// 다른 이벤트가 아닌 스크롤바의 작동으로 값을 변경한다.
        /// </summary>
        bool SetVScrollValueByScrollEvent();

    } // interface IVScrollControl

} // namespace BranoZa.Components.CommonUI
