/*
 * Draws an animated readout in a DataGridView cell instead of an image. The cell reports one
 * shared blank bitmap as its formatted value. Paint reads a MainForm.AnimationCell from the cell
 * value and draws up to three layers over the background it clears first. The Mode flags pick
 * which layers appear: a VP bar sized from VpMultiplier, a volume and trade text, and an equalizer
 * bar sized from AnimationValue. They are drawn in that order, so a later layer covers an earlier
 * one where they overlap. ProgressBarColor is copied in Clone so a cloned cell keeps it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using DorvoLor.Logger.Logging;

namespace DorvoLor.Lib
{
    public class DataGridViewProgressCell : DataGridViewImageCell
    {
        private SimpleLogger _logger = new SimpleLogger();
        /// <summary>
        /// One blank 1x1 bitmap shared by every cell of this type and created once in the static
        /// constructor, so formatting a cell never allocates a new image.
        /// </summary>
        private static readonly Image EmptyImage;
        static DataGridViewProgressCell()
        {
            EmptyImage = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
        }

        public DataGridViewProgressCell()
        {
            try
            {
                // The declared value type is int; if setting it throws, the error is logged and
                // the cell is still constructed.
                ValueType = typeof(int);
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private Color _progressBarColor;
        public Color ProgressBarColor {
            get => _progressBarColor;
            set => _progressBarColor = value;
        }

        /// <summary>
        /// Ignores the value and returns the shared blank image, so the base image cell has nothing
        /// of its own to show and all visible content comes from Paint.
        /// </summary>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            return EmptyImage;
        }

        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
                DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
                DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            var thickness = 0;
            // A default instance is in place so the mode checks below have an object to read when
            // the cell value is null.
            MainForm.AnimationCell animationCell = new MainForm.AnimationCell();

            if (value != null)
            {
                animationCell = value as MainForm.AnimationCell;
            }

            var backColorBrush = new SolidBrush(cellStyle.BackColor);
            var foreColorBrush = new SolidBrush(cellStyle.ForeColor);
            // The background is painted here, so a bar that shrank leaves nothing behind.
            g.FillRectangle(backColorBrush, cellBounds);
            backColorBrush.Dispose();
            foreColorBrush.Dispose();
            //Paint the parts not requiring custom painting
           base.Paint(g, clipBounds, cellBounds, rowIndex, cellState,
                value, formattedValue, errorText, cellStyle,
                advancedBorderStyle, paintParts & ~DataGridViewPaintParts.Background);

            // Each flag is tested on its own, so any combination of bar, text and equalizer can be
            // drawn in one pass.
            if ((animationCell.Mode & MainForm.EqualizerMode.VpBar) == MainForm.EqualizerMode.VpBar)
            {
                // draw VP "meter"
                float display;
                // A VpMultiplier of 1 or less is a fraction of the width, and anything above 1 is
                // a percentage. In a 200 px cell, 0.5 gives 100 px and 40 gives 40 × 2 = 80 px.
                if (animationCell.VpMultiplier <= 1)
                {
                    display = cellBounds.Width * animationCell.VpMultiplier;
                }
                else
                {
                    var onePercent = cellBounds.Width / 100f;
                    display = animationCell.VpMultiplier * onePercent;
                }

                // The bar starts 2 px in, so capping its width at the cell width minus 5 keeps it
                // 3 px from the right edge; in a 200 px cell the widest bar is 195 px.
                if (display >= (cellBounds.Width - 5)) display = cellBounds.Width-5f;    // cap at max

                using (var brush = new SolidBrush(animationCell.VpBarColor))
                    g.FillRectangle(brush, cellBounds.X + 2, cellBounds.Y + 2, Convert.ToInt32(display), cellBounds.Height);
            }

            if ((animationCell.Mode & MainForm.EqualizerMode.VpText) == MainForm.EqualizerMode.VpText)
            {
                // Calculate the bounds of the text
                Color textColor = animationCell.VpTextColor;
                // Text is drawn only when at least one count is positive; if both are zero or
                // below, nothing is drawn for this layer.
                if (animationCell.VolumeText > 0 || animationCell.TradeText >0)
                {
                    // Draw the text
                    float positionX = cellBounds.X;
                    float positionY = cellBounds.Y;
                    var size = TextRenderer.MeasureText(thickness.ToString(), cellStyle.Font);
                    float textWidth = size.Width;
                    size = TextRenderer.MeasureText(thickness.ToString(), cellStyle.Font);
                    float textHeight = size.Height;

                    // The cell style's alignment picks the anchor point. The Center cases put the
                    // middle of the text at one third of the cell width. An alignment not listed
                    // keeps the cell's top-left corner.
                    switch (cellStyle.Alignment)
                    {
                        case DataGridViewContentAlignment.BottomCenter:
                            positionX = cellBounds.X + ((cellBounds.Width / 3) - (textWidth / 2));
                            positionY = cellBounds.Y + (cellBounds.Height - textHeight);
                            break;
                        case DataGridViewContentAlignment.BottomLeft:
                            positionX = cellBounds.X;
                            positionY = cellBounds.Y + (cellBounds.Height - textHeight);
                            break;
                        case DataGridViewContentAlignment.BottomRight:
                            positionX = cellBounds.X + (cellBounds.Width - textWidth);
                            positionY = cellBounds.Y + (cellBounds.Height - textHeight);
                            break;
                        case DataGridViewContentAlignment.MiddleCenter:
                            positionX = cellBounds.X + ((cellBounds.Width / 3) - (textWidth / 2));
                            positionY = cellBounds.Y + ((cellBounds.Height / 2) - (textHeight / 2));
                            break;
                        case DataGridViewContentAlignment.MiddleLeft:
                            positionX = cellBounds.X;
                            positionY = cellBounds.Y + ((cellBounds.Height / 2) - (textHeight / 2));
                            break;
                        case DataGridViewContentAlignment.MiddleRight:
                            positionX = cellBounds.X + (cellBounds.Width - textWidth);
                            positionY = cellBounds.Y + ((cellBounds.Height / 2) - (textHeight / 2));
                            break;
                        case DataGridViewContentAlignment.TopCenter:
                            positionX = cellBounds.X + ((cellBounds.Width / 3) - (textWidth / 2));
                            positionY = cellBounds.Y;
                            break;
                        case DataGridViewContentAlignment.TopLeft:
                            positionX = cellBounds.X;
                            positionY = cellBounds.Y;
                            break;
                        case DataGridViewContentAlignment.TopRight:
                            positionX = cellBounds.X + (cellBounds.Width - textWidth);
                            positionY = cellBounds.Y;
                            break;
                    }

                    string outputText = "";

                    // When both counts are positive the text is "volume / trade", so 12 and 3 give
                    // "12 / 3". A positive trade count alone shows just that count. Otherwise only
                    // the volume count is shown.
                    if (animationCell.TradeText > 0) {
                        outputText = animationCell.VolumeText > 0 ? animationCell.VolumeText.ToString() + " / " + animationCell.TradeText.ToString() : animationCell.TradeText.ToString();
                    }
                    else {
                        outputText = animationCell.VolumeText.ToString();
                    }

                    using (var brush = new SolidBrush(textColor))
                        g.DrawString(outputText, cellStyle.Font, brush, positionX, positionY);
                }

            }
            if ((animationCell.Mode & MainForm.EqualizerMode.Equalizer) == MainForm.EqualizerMode.Equalizer)
            {
                thickness = Convert.ToInt32(animationCell.AnimationValue);
                Color barColor = animationCell.AnimationBarColor;

                float modifier;
                // Values up to 100 scale linearly. Above 100 the modulo folds the value back down:
                // 150 gives (100 - 50) / 100 = 0.5, 199 gives 0.01 and 200 gives 1.0.
                if (thickness <= 100)
                {
                    modifier = thickness / 100f;
                }
                else
                {
                    modifier = ((100 - thickness % 100) / 100f);
                }

                // The bar takes 80 % of the scaled width, starts 2 px in and 4 px down, and is 5
                // px shorter than the cell. A modifier of 0.5 in a 200 px cell draws 80 px.
                using (var brush = new SolidBrush(barColor))
                    g.FillRectangle(brush, cellBounds.X + 2, cellBounds.Y + 4, Convert.ToInt32((modifier * cellBounds.Width) * .8), cellBounds.Height / 1 - 5);
            }
        }


        /// <summary>
        /// ProgressBarColor belongs to this subclass, so it is copied onto the clone explicitly
        /// after the base copy is made.
        /// </summary>
        public override object Clone()
        {
            var cell = base.Clone() as DataGridViewProgressCell;

            if (cell != null)
            {
                cell.ProgressBarColor = ProgressBarColor;
            }

            return cell;
        }

        internal void SetProgressBarColor(int rowIndex, Color value)
        {
            ProgressBarColor = value;
        }
    }
}
