/*
 * Converts a design-time size or point into the on-screen value for a form, based on the form's
 * AutoScaleMode. Both methods follow the same rules. Dpi mode multiplies by the form's current
 * auto-scale dimensions over 96, and Inherit mode defers to the parent form. Font mode throws, and
 * any other mode returns the input unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    public static class GuiScalingHelper
    {
        /// <summary>
        /// 標準 DPI
        /// </summary>
        private const double STANDARD_DPI = 96.0d;

        /// <summary>
        /// サイズを定義したサイズに置き換える。
        /// </summary>
        /// <param name="originalSize">元サイズ</param>
        /// <param name="targetForm">比較対象のフォーム</param>
        /// <exception cref="NotSupportedException">AutoScaleMode.Font が設定されている場合</exception>
        public static Size ScalingSize(Size originalSize, Form targetForm)
        {
            // Example: at 144 DPI a width of 100 becomes 100*144/96 = 150. The int cast truncates,
            // so 101 at 120 DPI gives 126.25 and then 126.
            if (targetForm.AutoScaleMode == AutoScaleMode.Dpi)
            {
                // CurrentAutoScaleDimensions: ディスプレイの解像度で、最初に定義された Load イベントが処理される前に変更されます。
                return new Size((int)(originalSize.Width * targetForm.CurrentAutoScaleDimensions.Width / STANDARD_DPI),
                                (int)(originalSize.Height * targetForm.CurrentAutoScaleDimensions.Height / STANDARD_DPI));
            }
            else if (targetForm.AutoScaleMode == AutoScaleMode.Font)
            {
                throw new NotSupportedException("This function is NOT supported that AutoScaleMode is Font.");
            }
            else if (targetForm.AutoScaleMode == AutoScaleMode.Inherit)
            {
                // Inherit uses the parent form's mode, recursing until a form with its own mode is
                // reached. A form without a parent form returns the input unchanged.
                var size = originalSize;
                if (targetForm.ParentForm != null) size = ScalingSize(originalSize, targetForm.ParentForm);
                return size;
            }

            // None, and any mode not handled above, applies no scaling.
            return originalSize;
        }

        /// <summary>
        /// 位置を定義したサイズに置き換える。
        /// </summary>
        /// <param name="originalPoint">元位置</param>
        /// <param name="targetForm">比較対象のフォーム</param>
        /// <exception cref="NotSupportedException">AutoScaleMode.Font が設定されている場合</exception>
        public static Point ScalingPoint(Point originalPoint, Form targetForm)
        {
            if (targetForm.AutoScaleMode == AutoScaleMode.Dpi)
            {
                // CurrentAutoScaleDimensions: ディスプレイの解像度で、最初に定義された Load イベントが処理される前に変更されます。
                return new Point((int)(originalPoint.X * targetForm.CurrentAutoScaleDimensions.Width / STANDARD_DPI),
                                 (int)(originalPoint.Y * targetForm.CurrentAutoScaleDimensions.Height / STANDARD_DPI));
            }
            else if (targetForm.AutoScaleMode == AutoScaleMode.Font)
            {
                throw new NotSupportedException("This function is NOT supported that AutoScaleMode is Font.");
            }
            else if (targetForm.AutoScaleMode == AutoScaleMode.Inherit)
            {
                var point = originalPoint;
                if (targetForm.ParentForm != null) point = ScalingPoint(originalPoint, targetForm.ParentForm);
                return point;
            }

            return originalPoint;
        }
    }
}
