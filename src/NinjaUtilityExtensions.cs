// The game's utility extension namespace. DragViewFromScrollView, EditorPanelScrollViewCell,
// MessyMagic2DUI and ModeToggle import it but call none of its extensions (their helpers, such as
// FindInParents, are their own), so it holds nothing.
namespace NinjaUtilityExtensions
{
}
