/*
 * Column header cell that shows a picture next to its text: the Image, or the Icon when no Image
 * is set. GetContentBounds and Paint write padding enlarged by ComputeContentPadding into the
 * style, so the base class keeps the text clear of the picture. Paint then draws the picture
 * itself and puts the style's padding back. GetPreferredSize adds the picture and ImageMargin to
 * the base size, and the setters invalidate the cell when it sits in a grid so it is repainted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

namespace Zalvifen {

public class ImageHeaderCell: DataGridViewColumnHeaderCell {
    public Padding ImagePadding;
    /// <summary>
    /// Set to true by the constructor. When true, ComputeContentPadding reserves room in the left
    /// padding, and in a left-to-right grid Paint draws the picture at the left.
    /// </summary>
    public bool ImageAtRight;
    /// <summary>
    /// Takes precedence over CellIcon wherever both are tested.
    /// </summary>
    public Image CellImage;
    public Icon CellIcon; 

    public ImageHeaderCell() {
        ImageAtRight = true;
    }

    [DefaultValue(null)]
    public Icon Icon {get { return CellIcon;} 
        set {
            CellIcon = value;
            if (DataGridView != null) {
                DataGridView.InvalidateCell(this);
            }
        } 
    }

    [DefaultValue(null)]
    public Image Image { get { return CellImage; }
        set {
            CellImage = value;
            if (DataGridView != null) {
                DataGridView.InvalidateCell(this);
            }
        }
    }

    [DefaultValue(true)]
    public bool ImageOnRight {
        get {
            return ImageAtRight;
        }
        set {
            // Setting the same value does nothing, so no repaint is requested.
            if (ImageOnRight != value) {
                ImageAtRight = value;
                if (DataGridView != null) {
                    DataGridView.InvalidateCell(this);
                }
            }
        }
    }

    public Padding ImageMargin {
        get { return ImagePadding; }
        set {
            if (ImageMargin != value) {
                // Negative sides are removed. Padding.All is -1 when the sides differ, so mixed
                // values such as Left -2 and Right 5 are clamped per side to 0 and 5. A uniform
                // negative such as -4 on all sides becomes 0 everywhere, and a uniform -1 takes
                // the per-side path, which also gives 0.
                if (value.Left < 0 || value.Right < 0 || value.Top < 0 || value.Bottom < 0) {
                    if (value.All != -1) {
                        value.All = 0;
                    } else { 
                        value.Left = Math.Max(0, value.Left);
                        value.Right = Math.Max(0, value.Right);
                        value.Top = Math.Max(0, value.Top);
                        value.Bottom = Math.Max(0, value.Bottom);
                    }
                }
                ImagePadding = value;
                if (DataGridView != null)
                {
                    DataGridView.InvalidateCell(this);
                }
            }
        }
    }

    public override object Clone() {
        // The as-cast yields null if base.Clone returns another type, and null is then returned.
        // Otherwise the picture settings are copied through the properties.
        ImageHeaderCell dataGridViewHeaderCell = base.Clone() as ImageHeaderCell;
        if (dataGridViewHeaderCell != null) {
            dataGridViewHeaderCell.ImageOnRight = ImageOnRight;
            dataGridViewHeaderCell.ImageMargin = ImageMargin;
            dataGridViewHeaderCell.Image = Image;
            dataGridViewHeaderCell.Icon = Icon;
        }
        return dataGridViewHeaderCell;
    }

    /// <summary>
    /// Returns the style padding with room for the picture added on one side: margin horizontal
    /// plus picture width. Example: style Left 2, margin 2 on each side and a 16-pixel-wide image
    /// with ImageAtRight true give Left 2 + 4 + 16 = 22, with the other sides unchanged. With
    /// neither picture set, the style padding is returned as is.
    /// </summary>
    public Padding ComputeContentPadding(DataGridViewCellStyle cellStyle) {
        if (CellImage != null) {
            if (ImageAtRight) {
                return new Padding(cellStyle.Padding.Left + ImagePadding.Horizontal + CellImage.Width, cellStyle.Padding.Top,
                            cellStyle.Padding.Right, cellStyle.Padding.Bottom);
            }
            else {
                return new Padding(cellStyle.Padding.Left, cellStyle.Padding.Top,
                            cellStyle.Padding.Right + ImagePadding.Horizontal + CellImage.Width, cellStyle.Padding.Bottom);
            }
        }
        else if (CellIcon != null) {
            if (ImageAtRight) {
                return new Padding(cellStyle.Padding.Left + ImagePadding.Horizontal + CellIcon.Width, cellStyle.Padding.Top,
                            cellStyle.Padding.Right, cellStyle.Padding.Bottom);
            }
            else {
                return new Padding(cellStyle.Padding.Left, cellStyle.Padding.Top,
                            cellStyle.Padding.Right + ImagePadding.Horizontal + CellIcon.Width, cellStyle.Padding.Bottom);
            }
        }
        return cellStyle.Padding;
    }

    protected override Rectangle GetContentBounds(Graphics g, DataGridViewCellStyle cellStyle, int rowIndex) {
        if (CellImage != null || CellIcon != null)
        {
            if (cellStyle == null)
            {
                throw new ArgumentNullException("cellStyle");
            }
            // The enlarged padding is written into the passed style before the base computes
            // bounds, so the content rectangle excludes the picture.
            cellStyle.Padding = ComputeContentPadding(cellStyle);
        }
        return base.GetContentBounds(g, cellStyle, rowIndex);
    }

    protected override Size GetPreferredSize(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize) {
        if (rowIndex != -1) throw new ArgumentOutOfRangeException("rowIndex");

        if (DataGridView == null) {
            // Without a grid the header border style cannot be read, so (-1, -1) is returned.
            return new Size(-1, -1);
        }

        Size preferredSize = base.GetPreferredSize(graphics, cellStyle, rowIndex, constraintSize);
        // Width grows only when the caller leaves it unconstrained (0), by the picture width plus
        // ImageMargin.Horizontal.
        if (constraintSize.Width == 0) {
            if (CellImage != null) {
                preferredSize.Width = preferredSize.Width + (CellImage.Width + ImageMargin.Horizontal); 
            }
            else if (CellIcon != null) {
                preferredSize.Width = preferredSize.Width + (CellIcon.Width + ImageMargin.Horizontal);  
            }
        }
        if (constraintSize.Height == 0) {
            DataGridViewAdvancedBorderStyle inputAdvancedBorderStyle = new DataGridViewAdvancedBorderStyle();
            DataGridViewAdvancedBorderStyle advancedBorderStyle = DataGridView.AdjustColumnHeaderBorderStyle(DataGridView.AdvancedColumnHeadersBorderStyle, inputAdvancedBorderStyle, false, false);
            Rectangle borderWidths = BorderWidths(advancedBorderStyle);
            // BorderWidths holds the top border in Top and the bottom border in Height, so this
            // sums both plus the style's vertical padding. Example: image 16 high, borders 0 and
            // 1, style padding 0 and margin 2 above and below give at least 16 + 1 + 0 + 4 = 21.
            int verticalExtra = borderWidths.Top + borderWidths.Height + cellStyle.Padding.Vertical;
            if (CellImage != null) {
                preferredSize.Height = Math.Max(preferredSize.Height, CellImage.Height + verticalExtra + ImageMargin.Vertical);
            }
            else if (CellIcon != null) {
                preferredSize.Height = Math.Max(preferredSize.Height, CellIcon.Height + verticalExtra + ImageMargin.Vertical);
            }
        }
        return preferredSize;
    }

    protected override void Paint(Graphics graphics, Rectangle clipBounds, 
            Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, 
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, 
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
        if (cellStyle == null) throw new ArgumentNullException("cellStyle");
        
        // The original padding is kept here; the placement below uses it, and it is restored at
        // the end.
        Padding padding = cellStyle.Padding;
        int height = 0;
        int width = 0;

        if (CellImage != null || CellIcon != null) {
            if (CellImage != null) {
                height = CellImage.Height;
                width = CellImage.Width;
            }
            else if (CellIcon != null) {
                height = CellIcon.Height;
                width = CellIcon.Width;
            }
            // The widened padding makes the base paint the background and text clear of the
            // picture.
            cellStyle.Padding = ComputeContentPadding(cellStyle);
        }
        base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, 
                   value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        
        if (CellImage != null || CellIcon != null) {
            // Starts from the cell rectangle moved past the left and top borders and shortened by
            // the right and bottom borders.
            Rectangle imageBounds = cellBounds;
            Rectangle borderWidths = BorderWidths(advancedBorderStyle);
            imageBounds.Offset(borderWidths.X, borderWidths.Y);
            imageBounds.Width -= borderWidths.Right;
            imageBounds.Height -= borderWidths.Bottom;
            if (imageBounds.Width > 0 && imageBounds.Height > 0) {
                // With ImageAtRight the picture sits at the left in left-to-right grids and at the
                // right in right-to-left grids; without it the sides swap. When right-aligned,
                // Math.Max stops it from crossing the inset on the other side. Example: width 100,
                // padding 0, margin 2 on each side and a 16-wide picture give an offset of max(2,
                // 82) = 82.
                if (ImageAtRight) {
                    if (DataGridView.RightToLeft == RightToLeft.Yes) {
                        imageBounds.Offset(Math.Max(padding.Right + ImageMargin.Right, imageBounds.Width - padding.Left - ImageMargin.Left - width), padding.Top + ImageMargin.Top);
                    }
                    else {
                        imageBounds.Offset(padding.Left + ImageMargin.Left, padding.Top + ImageMargin.Top);
                    }
                }
                else {
                    if (DataGridView.RightToLeft == RightToLeft.Yes) {
                        imageBounds.Offset(padding.Right + ImageMargin.Right, padding.Top + ImageMargin.Top);
                    }
                    else {
                        imageBounds.Offset(Math.Max(padding.Left + ImageMargin.Left, imageBounds.Width - padding.Right - ImageMargin.Right - width), padding.Top + ImageMargin.Top);
                    }
                }
                // Shrinks the area by padding and margin. If nothing is left, the picture is not
                // drawn.
                imageBounds.Width = imageBounds.Width - (padding.Horizontal + ImageMargin.Horizontal);
                imageBounds.Height = imageBounds.Height - (padding.Vertical + ImageMargin.Vertical);

                if (imageBounds.Width > 0 && imageBounds.Height > 0) {
                    // Middle alignments center the picture vertically and Bottom ones push it
                    // down; other alignments leave it at the top. Example: 20 pixels of height and
                    // a 16-pixel picture move it down 2.
                    switch (cellStyle.Alignment) {
                        case DataGridViewContentAlignment.MiddleLeft:
                        case DataGridViewContentAlignment.MiddleCenter:
                        case DataGridViewContentAlignment.MiddleRight:
                            imageBounds.Y += Math.Max(0, (imageBounds.Height - height) / 2);
                            break;
                        case DataGridViewContentAlignment.BottomLeft:
                        case DataGridViewContentAlignment.BottomCenter:
                        case DataGridViewContentAlignment.BottomRight:
                            imageBounds.Y += Math.Max(0, imageBounds.Height - height);
                            break;
                    }

                    // Drawing is clipped to the picture area within the visible clip. The previous
                    // clip is restored in finally even if drawing throws.
                    Region clip = graphics.Clip;
                    graphics.SetClip(Rectangle.Intersect(imageBounds, Rectangle.Truncate(graphics.VisibleClipBounds)));
                    try {
                        if (CellImage != null) {
                            Rectangle imageRect = new Rectangle(imageBounds.Location, CellImage.Size);
                            graphics.DrawImage(CellImage, imageRect);
                        }
                        else if (CellIcon != null) {
                            // The icon is scaled to a square sized from the cell height, not drawn
                            // at its own size. Example: a cell 24 high with margin 2 top and
                            // bottom gives 24 - 2 - 2 - 2 = 18, an 18 by 18 icon.
                            int iconSide = cellBounds.Height - ImageMargin.Top - ImageMargin.Bottom - 2;
                            Size iconSize = new Size(iconSide, iconSide);
                            Rectangle iconRect = new Rectangle(imageBounds.Location, iconSize);
                            graphics.DrawIcon(CellIcon, iconRect);
                        }
                    }
                    finally {
                        graphics.Clip = clip;
                    }
                }
            }
            // Gives the caller's style object its original padding back.
            cellStyle.Padding = padding;
        }
    }

    public override string ToString() {
        return "DataGridViewImageColumnHeaderCell { ColumnIndex=" + ColumnIndex.ToString(System.Globalization.CultureInfo.CurrentCulture) + " }";
    }
}
}
