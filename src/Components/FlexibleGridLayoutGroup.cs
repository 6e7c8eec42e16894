/*
 * Lays children out in a fixed grid of numRows by numColumns, with cells stretched to fill the
 * RectTransform after padding and spacing. Layout runs in Unity's two passes. The horizontal pass
 * drives each child's anchors and sets its size to cellSize. The vertical pass places every child
 * by its index, filling along startAxis from startCorner.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.UIServices.V1.Components
{
    public class FlexibleGridLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// The numeric values matter: SetCellsAlongAxis treats value % 2 as the right side and
        /// value / 2 as the bottom.
        /// </summary>
        public enum Corner
        {
            UpperLeft = 0,
            UpperRight = 1,
            LowerLeft = 2,
            LowerRight = 3
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }
        
        [SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;

        public Corner startCorner { get { return m_StartCorner; } set { SetProperty(ref m_StartCorner, value); } }
        
        [SerializeField] protected Axis m_StartAxis = Axis.Horizontal;

        public Axis startAxis { get { return m_StartAxis; } set { SetProperty(ref m_StartAxis, value); } }

        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;

        public Vector2 spacing { get { return m_Spacing; } set { SetProperty(ref m_Spacing, value); } }
        
        [SerializeField] protected int m_NumRows = 2;

        /// <summary>
        /// Unlike startCorner, startAxis and spacing, this setter only stores the value and does
        /// not mark the layout for rebuild.
        /// </summary>
        public int numRows { get { return m_NumRows; } set { m_NumRows = value; } }
        
        [SerializeField] protected int m_NumColumns = 2;

        public int numColumns { get { return m_NumColumns; } set { m_NumColumns = value; } }

        protected FlexibleGridLayoutGroup()
        {
        }

        /// <summary>
        /// Each cell gets an equal share of the rect once padding and the gaps between cells are
        /// removed. Example: width 300, two columns, spacing 10 and padding 10 on each side give
        /// paddingSum.x 30 and cellWidth 150 - 15 = 135, and 2 × 135 + 10 + 20 = 300.
        /// </summary>
        protected Vector2 cellSize
        {
            get
            {
                var rect = rectTransform.rect; 
                var width = rect.size.x;
                var height = rect.size.y;
                
                var paddingSum = new Vector2(spacing.x * (numColumns - 1) + padding.horizontal, spacing.y * (numRows - 1) + padding.vertical);
                var cellWidth = 1f / numColumns * width - paddingSum.x / numColumns;
                var cellHeight = 1f / numRows * height - paddingSum.y / numRows;
                return new Vector2(cellWidth, cellHeight);
            } 
        }
        public override void CalculateLayoutInputHorizontal()
        {
            // The base call gathers rectChildren, which both layout passes read.
            base.CalculateLayoutInputHorizontal();
            // Minimum and preferred width are both padding plus cells plus gaps, which by
            // cellSize's formula equals the current rect width.
            base.SetLayoutInputForAxis(this.padding.horizontal + (cellSize.x + spacing.x) * numColumns - spacing.x, this.padding.horizontal + (cellSize.x + spacing.x) * numColumns - spacing.x, -1f, 0);
        }

        public override void CalculateLayoutInputVertical()
        {
            float minHeight = this.padding.vertical + (cellSize.y + spacing.y) * numRows - spacing.y;
            base.SetLayoutInputForAxis(minHeight, minHeight, -1f, 1);
        }

        public override void SetLayoutHorizontal()
        {
            SetCellsAlongAxis(0);
        }

        public override void SetLayoutVertical()
        {
            SetCellsAlongAxis(1);
        }

        private void SetCellsAlongAxis(int axis)
        {
            if (axis == 0)
            {
                // Only set the sizes when both axes can be affected. 
                // Otherwise, we will be stuck with old stale values for the other Axis (for one frame).
                for (int i = 0; i < rectChildren.Count; i++)
                {
                    RectTransform rectTransform = rectChildren[i];

                    // The tracker marks these properties as driven by this group, so the group
                    // controls them rather than the Inspector.
                    m_Tracker.Add(this, rectTransform,
                        DrivenTransformProperties.AnchoredPositionX |
                        DrivenTransformProperties.AnchoredPositionY |
                        DrivenTransformProperties.AnchorMinX |
                        DrivenTransformProperties.AnchorMinY |
                        DrivenTransformProperties.AnchorMaxX |
                        DrivenTransformProperties.AnchorMaxY |
                        DrivenTransformProperties.SizeDeltaX |
                        DrivenTransformProperties.SizeDeltaY);

                    // Set anchors to the top left.
                    rectTransform.anchorMin = Vector2.up;
                    rectTransform.anchorMax = Vector2.up;
                    
                    // With anchorMin equal to anchorMax, sizeDelta is the child's actual size.
                    rectTransform.sizeDelta = cellSize;
                }

                return;
            }

            int cellCountX;
            int cellCountY;
            // Example: UpperRight (1) gives cornerX 1 and cornerY 0, and LowerLeft (2) gives
            // cornerX 0 and cornerY 1.
            int cornerX = (int)startCorner % 2;
            int cornerY = (int)startCorner / 2;

            if (startAxis == Axis.Horizontal)
            {
                // Counts are capped by the number of children. Example: 3 children with 2 columns
                // and 2 rows give cellCountX 2 and cellCountY min(2, ceil(3 / 2)) = 2.
                cellCountX = Mathf.Clamp(numColumns, 1, rectChildren.Count);
                cellCountY = Mathf.Clamp(numRows, 1, Mathf.CeilToInt(rectChildren.Count / (float)cellCountX));
            }
            else
            {
                cellCountY = Mathf.Clamp(numRows, 1, rectChildren.Count);
                cellCountX = Mathf.Clamp(numColumns, 1, Mathf.CeilToInt(rectChildren.Count / (float)cellCountY));
            }
            
            Vector2 requiredSpace = new Vector2(
                cellCountX * cellSize.x + (cellCountX - 1) * spacing.x,
                cellCountY * cellSize.y + (cellCountY - 1) * spacing.y
            );
            // GetStartOffset positions the block of requiredSpace inside the padded rect according
            // to childAlignment.
            Vector2 startOffset = new Vector2(
                GetStartOffset(0, requiredSpace.x),
                GetStartOffset(1, requiredSpace.y)
            );


            for (int i = 0; i < rectChildren.Count; i++)
            {
                int positionX;
                int positionY;
                if (startAxis == Axis.Horizontal)
                {
                    // A horizontal start fills a row before moving down, and a vertical start
                    // fills a column first. Example: with 2 columns, child 3 goes to column 1, row
                    // 1.
                    positionX = i % cellCountX;
                    positionY = i / cellCountX;
                }
                else
                {
                    positionX = i / cellCountY;
                    positionY = i % cellCountY;
                }

                // Starting from the right or bottom mirrors the index, so with UpperRight child 0
                // takes column cellCountX - 1.
                if (cornerX == 1)
                    positionX = cellCountX - 1 - positionX;
                if (cornerY == 1)
                    positionY = cellCountY - 1 - positionY;

                // Each child is offset by one cell plus one gap per step and sized to cellSize on
                // both axes.
                SetChildAlongAxis(rectChildren[i], 0, startOffset.x + (cellSize[0] + spacing[0]) * positionX,
                    cellSize[0]);
                SetChildAlongAxis(rectChildren[i], 1, startOffset.y + (cellSize[1] + spacing[1]) * positionY,
                    cellSize[1]);
            }
        }
    }
}
