/*
 * Gives tree nodes a type from their label and keeps the shared tables of element names, value
 * names and default values as strings. The label-only constructor lowercases the label and
 * compares it with the element-name constants, and the first match sets ObjectType. The capability
 * properties are read from ObjectType, and IsChangable also reads the parent's type. Error markers
 * work in pairs: setStateImageIndex marks this node, its first child and its nearest visible
 * ancestor, and records this in bCausedError. resetStateImageIndex clears those markers again, but
 * only on a node whose flag is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinFormM {
	/// <summary>
	/// Keeps the node's type in its own field, ObjectType, and uses the base TreeNode.Tag only to
	/// start it as false.
	/// </summary>
	public class cTreeNode : TreeNode {
		/// <summary>
		/// Element and attribute names. Some of them, such as the fill, font and dash names below,
		/// are the labels the constructor matches to choose a node type.
		/// </summary>
		internal static string strWinFormM = "WinFormM";
		internal static string strDocument = "Document";
		internal static string strXRes = "xRes";
		internal static string strYRes = "yRes";
		internal static string strExpand = "expand";
		internal static string strYes = "yes";
		internal static string strTrue = "true";
		internal static string strDTD = "DTD";
		internal static string strComment = "Comment";
		internal static string strFile = "File";
		internal static string strDefault = "Default";
		internal static string strPrint = "Print";
		internal static string strLine = "Line";
		internal static string strRectangle = "Rectangle";
		internal static string strCircle = "Circle";
		internal static string strImage = "Image";
		internal static string strText = "Text";
		internal static string strZoom = "Zoom";
		internal static string strPreviewBorders = "PreviewBorders";
		internal static string strPosition = "Position";
		internal static string strDate = "Date";
		internal static string strLeft = "Left";
		internal static string strTop = "Top";
		internal static string strRight = "Right";
		internal static string strBottom = "Bottom";
		internal static string strCenter = "Center";
		internal static string strPixel = "Pixel";
		internal static string strCentimetres = "Centimetres";
		internal static string strInches = "Inches";
		internal static string strColor = "Color";
		internal static string strWidth = "Width";
		internal static string strPen = "Pen";
		internal static string strBrush = "Brush";
		internal static string strDashCap = "DashCap";
		/// <summary>
		/// Dash cap value names. Several value constants share the same text, such as
		/// strDashCapFlat and strLineCapFlat, which are both "Flat". A value string alone can't
		/// tell which setting it came from, so the owning element must be known too.
		/// </summary>
		internal static string strDashCapFlat = "Flat";
		internal static string strDashCapRound = "Round";
		internal static string strDashCapTriangle = "Triangle";
		internal static string strDashStyle = "DashStyle";
		internal static string strDashStyleDash = "Dash";
		internal static string strDashStyleDashDot = "DashDot";
		internal static string strDashStyleDashDotDot = "DashDotDot";
		internal static string strDashStyleDot = "Dot";
		internal static string strDashStyleSolid = "Solid";
		internal static string strStartLineCap = "StartLineCap";
		internal static string strEndLineCap = "EndLineCap";

		/// <summary>
		/// Line cap value names, used for both StartLineCap and EndLineCap.
		/// </summary>
		internal static string strLineCapAnchorMask = "AnchorMask";
		internal static string strLineCapArrowAnchor = "ArrowAnchor";
		internal static string strLineCapDiamondAnchor = "DiamondAnchor";
		internal static string strLineCapFlat = "Flat";
		internal static string strLineCapNoAnchor = "NoAnchor";
		internal static string strLineCapRound = "Round";
		internal static string strLineCapRoundAnchor = "RoundAnchor";
		internal static string strLineCapSquare = "Square";
		internal static string strLineCapSquareAnchor = "SquareAnchor";
		internal static string strLineCapTriangle = "Triangle";
		internal static string strLineJoin = "LineJoin";
		internal static string strLineJoinBevel = "Bevel";
		internal static string strLineJoinMiter = "Miter";
		internal static string strLineJoinMiterClipped = "MiterClipped";
		internal static string strLineJoinRound = "Round";
		internal static string strMiterLimit = "MiterLimit";
		internal static string strThickness = "Thickness";
		internal static string strFill = "Fill";
		internal static string strForeGround = "ForeGround";
		internal static string strBackGround = "BackGround";
		internal static string strFillStyle = "FillStyle";
		/// <summary>
		/// Fill style value names, in one flat list with Min and Max at its end.
		/// </summary>
		internal static string strFillStyleHorizontal = "Horizontal";
		internal static string strFillStyleVertical = "Vertical";
		internal static string strFillStyleForwardDiagonal = "ForwardDiagonal";
		internal static string strFillStyleBackwardDiagonal = "BackwardDiagonal";
		internal static string strFillStyleCross = "Cross";
		internal static string strFillStyleDiagonalCross = "DiagonalCross";
		internal static string strFillStylePercent05 = "Percent05";
		internal static string strFillStylePercent10 = "Percent10";
		internal static string strFillStylePercent20 = "Percent20";
		internal static string strFillStylePercent25 = "Percent25";
		internal static string strFillStylePercent30 = "Percent30";
		internal static string strFillStylePercent40 = "Percent40";
		internal static string strFillStylePercent50 = "Percent50";
		internal static string strFillStylePercent60 = "Percent60";
		internal static string strFillStylePercent70 = "Percent70";
		internal static string strFillStylePercent75 = "Percent75";
		internal static string strFillStylePercent80 = "Percent80";
		internal static string strFillStylePercent90 = "Percent90";
		internal static string strFillStyleLightDownwardDiagonal = "LightDownwardDiagonal";
		internal static string strFillStyleLightUpwardDiagonal = "LightUpwardDiagonal";
		internal static string strFillStyleDarkDownwardDiagonal = "DarkDownwardDiagonal";
		internal static string strFillStyleDarkUpwardDiagonal = "DarkUpwardDiagonal";
		internal static string strFillStyleWideDownwardDiagonal = "WideDownwardDiagonal";
		internal static string strFillStyleWideUpwardDiagonal = "WideUpwardDiagonal";
		internal static string strFillStyleLightVertical = "LightVertical";
		internal static string strFillStyleLightHorizontal = "LightHorizontal";
		internal static string strFillStyleNarrowVertical = "NarrowVertical";
		internal static string strFillStyleNarrowHorizontal = "NarrowHorizontal";
		internal static string strFillStyleDarkVertical = "DarkVertical";
		internal static string strFillStyleDarkHorizontal = "DarkHorizontal";
		internal static string strFillStyleDashedDownwardDiagonal = "DashedDownwardDiagonal";
		internal static string strFillStyleDashedUpwardDiagonal = "DashedUpwardDiagonal";
		internal static string strFillStyleDashedHorizontal = "DashedHorizontal";
		internal static string strFillStyleDashedVertical = "DashedVertical";
		internal static string strFillStyleSmallConfetti = "SmallConfetti";
		internal static string strFillStyleLargeConfetti = "LargeConfetti";
		internal static string strFillStyleZigZag = "ZigZag";
		internal static string strFillStyleWave = "Wave";
		internal static string strFillStyleDiagonalBrick = "DiagonalBrick";
		internal static string strFillStyleHorizontalBrick = "HorizontalBrick";
		internal static string strFillStyleWeave = "Weave";
		internal static string strFillStylePlaid = "Plaid";
		internal static string strFillStyleDivot = "Divot";
		internal static string strFillStyleDottedGrid = "DottedGrid";
		internal static string strFillStyleDottedDiamond = "DottedDiamond";
		internal static string strFillStyleShingle = "Shingle";
		internal static string strFillStyleTrellis = "Trellis";
		internal static string strFillStyleSphere = "Sphere";
		internal static string strFillStyleSmallGrid = "SmallGrid";
		internal static string strFillStyleSmallCheckerBoard = "SmallCheckerBoard";
		internal static string strFillStyleLargeCheckerBoard = "LargeCheckerBoard";
		internal static string strFillStyleOutlinedDiamond = "OutlinedDiamond";
		internal static string strFillStyleSolidDiamond = "SolidDiamond";
		internal static string strFillStyleLargeGrid = "LargeGrid";
		internal static string strFillStyleMin = "Min";
		internal static string strFillStyleMax = "Max";
		internal static string strFont = "Font";
		internal static string strFontName = "Name";
		internal static string strFontSize = "Size";
		internal static string strFontStyle = "Style";
		internal static string strFontStyleBold = "Bold";
		internal static string strFontStyleItalic = "Italic";
		internal static string strFontStyleRegular = "Regular";
		internal static string strFontStyleStrikeout = "Strikeout";
		internal static string strFontStyleUnderline = "Underline";
		internal static string strDescription = "Description";
		internal static string strPicture = "Picture";

		/// <summary>
		/// Yes/No values for the Zoom and PreviewBorders settings.
		/// </summary>
		internal static string strZoomYes = "Yes";
		internal static string strZoomNo = "No";
		internal static string strPreviewBordersYes = "Yes";
		internal static string strPreviewBordersNo = "No";
		/// <summary>
		/// Position values are a horizontal and a vertical name joined by a comma. For example,
		/// strPositionLeftTop is "Left" + "," + "Top", which gives "Left,Top".
		/// </summary>
		internal static string strPositionLeftTop = strLeft + "," + strTop;
		internal static string strPositionLeftCenter = strLeft + "," + strCenter;
		internal static string strPositionLeftBottom = strLeft + "," + strBottom;
		internal static string strPositionCenterTop = strCenter + "," + strTop;
		internal static string strPositionCenterCenter = strCenter + "," + strCenter;
		internal static string strPositionCenterBottom = strCenter + "," + strBottom;
		internal static string strPositionRightTop = strRight + "," + strTop;
		internal static string strPositionRightCenter = strRight + "," + strCenter;
		internal static string strPositionRightBottom = strRight + "," + strBottom;

		/// <summary>
		/// Default values, which all reference constants above. Static field initializers run in
		/// textual order, so any default moved above the constant it copies would be read as null.
		/// </summary>
		internal static string strZoomDefault = strZoomYes;
		internal static string strPreviewBordersDefault = strPreviewBordersYes;
		internal static string strLeftDefault = "0";
		internal static string strTopDefault = "0";
		internal static string strRightDefault = "0";
		internal static string strBottomDefault = "0";
		internal static string strWidthDefault = "1";
		/// <summary>
		/// Color.Black.Name gives the known color name "Black", so colors are stored by name;
		/// calling ToString on that string returns the same text.
		/// </summary>
		internal static string strColorDefault = Color.Black.Name.ToString();
		internal static string strBrushDefault = Color.Black.Name.ToString();
		internal static string strDashCapDefault = strDashCapFlat;
		internal static string strDashStyleDefault = strDashStyleSolid;
		internal static string strStartLineCapDefault = strLineCapNoAnchor;
		internal static string strEndLineCapDefault = strLineCapNoAnchor;
		internal static string strLineJoinDefault = strLineJoinBevel;
		internal static string strMiterLimitDefault = "1";
		internal static string strThicknessDefault = "1";
		internal static string strFillForeGroundDefault = Color.Black.Name.ToString();
		internal static string strFillBackGroundDefault = Color.White.Name.ToString();
		internal static string strFillStyleDefault = strFillStyleHorizontal;
		internal static string strFontNameDefault = "Arial";
		internal static string strFontSizeDefault = "10";
		internal static string strFontStyleDefault = strFontStyleRegular;
		/// <summary>
		/// Built separately from strPositionLeftTop but has the same text, "Left,Top".
		/// </summary>
		internal static string strPositionDefault = strLeft+","+strTop;

		/// <summary>
		/// Runs the label-matching constructor first and then overwrites ObjectType. The type
		/// passed in therefore wins even when the label matches a different element name, and this
		/// is the only way to give a type to labels that have no branch below, such as strDocument.
		/// </summary>
		public cTreeNode(string strText, ObjectType nObjectType) : this(strText) {
			this.ObjectType = nObjectType;
		}

		/// <summary>
		/// Tag starts as false. Text is set before any comparison, so a null strNode is stored and
		/// then throws on its first ToLower call. All the compared names differ, so at most one
		/// branch can match and their order doesn't change the result. A label that matches nothing
		/// leaves ObjectType at the enum's zero value.
		/// </summary>
		public cTreeNode(string strNode) {
			Tag = false;
			Text = strNode;
			// DTD
			if(strNode.ToLower() == strDTD.ToLower()) {
				ObjectType = ObjectType.DTD;
				return;
			}
			// Comment
			if(strNode.ToLower() == strComment.ToLower()) {
				ObjectType = ObjectType.COMMENT;
				return;
			}
			// File
			if(strNode.ToLower() == strFile.ToLower()) {
				ObjectType = ObjectType.FILE;
				return;
			}
			// Default
			if(strNode.ToLower() == strDefault.ToLower()) {
				ObjectType = ObjectType.DEFAULT;
				return;
			}
			// Print
			if(strNode.ToLower() == strPrint.ToLower()) {
				ObjectType = ObjectType.PRINT;
				return;
			}
			// Zoom
			if(strNode.ToLower() == strZoom.ToLower()) {
				ObjectType = ObjectType.ZOOM;
				return;
			}
			// PreviewBorders
			if(strNode.ToLower() == strPreviewBorders.ToLower()) {
				ObjectType = ObjectType.PREVIEW;
				return;
			}
			// Position
			if(strNode.ToLower() == strPosition.ToLower()) {
				ObjectType = ObjectType.POSITION;
				return;
			}
			// Line
			if(strNode.ToLower() == strLine.ToLower()) {
				ObjectType = ObjectType.LINE;
				return;
			}
			// Rectangle
			if(strNode.ToLower() == strRectangle.ToLower()) {
				ObjectType = ObjectType.RECT;
				return;
			}
			// Circle
			if(strNode.ToLower() == strCircle.ToLower()) {
				ObjectType = ObjectType.CIRC;
				return;
			}
			// Image
			if(strNode.ToLower() == strImage.ToLower()) {
				ObjectType = ObjectType.IMAGE;
				return;
			}
			// Text
			if(strNode.ToLower() == strText.ToLower()) {
				ObjectType = ObjectType.TEXT;
				return;
			}
			// Date
			if(strNode.ToLower() == strDate.ToLower()) {
				ObjectType = ObjectType.DATE;
				return;
			}
			// Left
			if(strNode.ToLower() == strLeft.ToLower()) {
				ObjectType = ObjectType.UPDOWN;
				return;
			}
			// Top
			if(strNode.ToLower() == strTop.ToLower()) {
				ObjectType = ObjectType.UPDOWN;
				return;
			}
			// Right
			if(strNode.ToLower() == strRight.ToLower()) {
				ObjectType = ObjectType.UPDOWN;
				return;
			}
			// Bottom
			if(strNode.ToLower() == strBottom.ToLower()) {
				ObjectType = ObjectType.UPDOWN;
				return;
			}
			// Color
			if(strNode.ToLower() == strColor.ToLower()) {
				ObjectType = ObjectType.COLOR;
				return;
			}
			// Pen
			if(strNode.ToLower() == strPen.ToLower()) {
				ObjectType = ObjectType.PEN;
				return;
			}
			// Fill
			if(strNode.ToLower() == strFill.ToLower()) {
				ObjectType = ObjectType.FILL;
				return;
			}
			// Brush
			if(strNode.ToLower() == strBrush.ToLower()) {
				ObjectType = ObjectType.COLOR;
				return;
			}
			// DashCap
			if(strNode.ToLower() == strDashCap.ToLower()) {
				ObjectType = ObjectType.DASHCAP;
				return;
			}
			// DashStyle
			if(strNode.ToLower() == strDashStyle.ToLower()) {
				ObjectType = ObjectType.DASHSTYLE;
				return;
			}
			// StartLineCap
			if(strNode.ToLower() == strStartLineCap.ToLower()) {
				ObjectType = ObjectType.STARTLINECAP;
				return;
			}
			// EndLineCap
			if(strNode.ToLower() == strEndLineCap.ToLower()) {
				ObjectType = ObjectType.ENDLINECAP;
				return;
			}
			// LineJoin
			if(strNode.ToLower() == strLineJoin.ToLower()) {
				ObjectType = ObjectType.LINEJOIN;
				return;
			}
			// MiterLimit
			if(strNode.ToLower() == strMiterLimit.ToLower()) {
				ObjectType = ObjectType.SIZE;
				return;
			}
			// Thickness
			if(strNode.ToLower() == strThickness.ToLower()) {
				ObjectType = ObjectType.SIZE;
				return;
			}
			// Width
			if(strNode.ToLower() == strWidth.ToLower()) {
				ObjectType = ObjectType.SIZE;
				return;
			}
			// ForeGround
			if(strNode.ToLower() == strForeGround.ToLower()) {
				ObjectType = ObjectType.COLOR;
				return;
			}
			// BackGround
			if(strNode.ToLower() == strBackGround.ToLower()) {
				ObjectType = ObjectType.COLOR;
				return;
			}
			// FillStyle
			if(strNode.ToLower() == strFillStyle.ToLower()) {
				ObjectType = ObjectType.FILLSTYLE;
				return;
			}
			// Font
			if(strNode.ToLower() == strFont.ToLower()) {
				ObjectType = ObjectType.FONT;
				return;
			}
			// Name
			if(strNode.ToLower() == strFontName.ToLower()) {
				ObjectType = ObjectType.NAME;
				return;
			}
			// Style
			if(strNode.ToLower() == strFontStyle.ToLower()) {
				ObjectType = ObjectType.STYLE;
				return;
			}
			// Size
			if(strNode.ToLower() == strFontSize.ToLower()) {
				ObjectType = ObjectType.SIZE;
				return;
			}
			// Description
			if(strNode.ToLower() == strDescription.ToLower()) {
				ObjectType = ObjectType.DESC;
				return;
			}
			// Picture
			if(strNode.ToLower() == strPicture.ToLower()) {
				ObjectType = ObjectType.PICTURE;
				return;
			}
		}

		/// <summary>
		/// TreeNodeStateImageIndex
		/// </summary>
		public enum TNSII {NOERROR = -1,EMPTY,INFO,WARNING,ERROR};

		/// <summary>
		/// Builds a new node only from Text and ObjectType, so the type survives even when the
		/// label would map differently. It doesn't call the base Clone, so child nodes,
		/// StateImageIndex and bCausedError are not carried to the copy, and Tag goes back to
		/// false.
		/// </summary>
		public override object Clone() {
			return new cTreeNode(Text, ObjectType);
		}

		/// <summary>
		/// Write-only setter that puts the TNSII value, cast to int, into StateImageIndex as a
		/// state image index: NOERROR is -1, then EMPTY is 0, INFO 1, WARNING 2 and ERROR 3. It
		/// also sets bCausedError so that resetStateImageIndex knows this node owns the marker. The
		/// first child gets the same index, so the marker still shows next to the item when the
		/// node is expanded.
		/// </summary>
		public cTreeNode.TNSII setStateImageIndex {
			set {
				StateImageIndex = (int)value;
				bCausedError = true;
				if(FirstNode != null) {
					FirstNode.StateImageIndex = (int)value;
				}
				// Walks up to the nearest ancestor that is visible and marks only that one, so an
				// error deep inside collapsed branches shows on the closest row that can be seen.
				// Hidden ancestors are skipped. If no ancestor is visible, the loop ends when
				// Parent returns null past the root. Each ancestor is cast to cTreeNode, so a
				// parent of another TreeNode type makes the cast throw.
				cTreeNode cTmp = this;
				while(true) {
					cTmp = (cTreeNode)cTmp.Parent;
					if(cTmp == null)
						break;
					if(cTmp.IsVisible) {
						cTmp.StateImageIndex = (int)value;
						break;
					}
				}
			}
		}

		/// <summary>
		/// The assigned value is ignored; any TNSII works as a trigger. Nothing happens unless this
		/// node set a marker itself, so a shared ancestor marked by one node is not cleared by
		/// resetting an unrelated node.
		/// </summary>
		public cTreeNode.TNSII resetStateImageIndex {
			set {
				if(bCausedError) {
					StateImageIndex = (int)cTreeNode.TNSII.NOERROR;
					// Reuses the setter to clear the first child and the nearest visible ancestor
					// as well. The setter turns bCausedError back on, which is why the flag is
					// cleared only on the next line; swapping these two lines would leave the node
					// flagged.
					setStateImageIndex = cTreeNode.TNSII.NOERROR;
					bCausedError = false;
				}
			}
		}

		/// <summary>
		/// Set by the constructors. The three constructors and Clone write it, and all of the Is*
		/// properties read it.
		/// </summary>
		public ObjectType ObjectType;

		/// <summary>
		/// Every type except ROOT can be deleted, including nodes whose label matched nothing.
		/// </summary>
		public bool IsDeletable {
			get {
				return(ObjectType != ObjectType.ROOT);
			}
		}

		/// <summary>
		/// Only ELEM and FONT nodes are editable. No label in the constructor maps to ELEM, so ELEM
		/// comes only from the two-argument constructor.
		/// </summary>
		public bool IsEditable {
			get {
				return(ObjectType == ObjectType.ELEM || ObjectType == ObjectType.FONT);
			}
		}

		/// <summary>
		/// True for the root and for the container-like types (Default, Print, the shapes, Image,
		/// Text, Font, Pen and Fill), under which other nodes may be inserted. Leaf types such as
		/// COLOR, SIZE and UPDOWN return false.
		/// </summary>
		public bool IsInsertable {
			get {
				return(ObjectType == ObjectType.ROOT || ObjectType == ObjectType.DEFAULT ||
						ObjectType == ObjectType.PRINT || ObjectType == ObjectType.LINE ||
						ObjectType == ObjectType.RECT || ObjectType == ObjectType.CIRC ||
						ObjectType == ObjectType.IMAGE || ObjectType == ObjectType.TEXT || 
						ObjectType == ObjectType.FONT || ObjectType == ObjectType.PEN ||
						ObjectType == ObjectType.FILL);
			}
		}

		/// <summary>
		/// True only for an ELEM whose parent is an UPDOWN node, for example the value under a
		/// "Left" node. The null check on Parent runs first because &amp;&amp; stops early, which
		/// keeps a root-level ELEM from reaching the cast. The cast still requires the parent to be
		/// a cTreeNode.
		/// </summary>
		public bool IsChangable {
			get {
				return(ObjectType == ObjectType.ELEM && Parent != null && ((cTreeNode)Parent).ObjectType == ObjectType.UPDOWN);
			}
		}

		/// <summary>
		/// Set by setStateImageIndex and cleared by resetStateImageIndex. It marks which node owns
		/// the current error marker, so a reset clears only markers this node set.
		/// </summary>
		public bool bCausedError;
	}
}
