/*
 * Read-only colour strings for foreground and background in HTML output.
 */
namespace NormeLin.Net.Common.Contract.Interfaces;

public interface IObjectColors {
	string HtmlColor { get; }
	string HtmlBackGroundColor { get; }
}
