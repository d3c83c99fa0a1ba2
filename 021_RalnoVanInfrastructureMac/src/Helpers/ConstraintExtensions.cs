using System;
using AppKit;

namespace RalnoVan.Infrastructure.Mac.Helpers
{
	/// <summary>
	/// Layout constraint helpers.
	/// </summary>
	public static class ConstraintExtensions
	{
		/// <summary>
		/// Constraints that make the child fill the parent, inset by the margin on every side; they
		/// are added to the parent and returned so that they can be removed again.
		/// </summary>
		public static NSLayoutConstraint[] ConstraintFill(NSView parent, NSView child, nfloat margin)
		{
			child.TranslatesAutoresizingMaskIntoConstraints = false;
			var constraints = new[]
			{
				NSLayoutConstraint.Create(child, NSLayoutAttribute.Left, NSLayoutRelation.Equal, parent, NSLayoutAttribute.Left, 1, margin),
				NSLayoutConstraint.Create(child, NSLayoutAttribute.Right, NSLayoutRelation.Equal, parent, NSLayoutAttribute.Right, 1, -margin),
				NSLayoutConstraint.Create(child, NSLayoutAttribute.Top, NSLayoutRelation.Equal, parent, NSLayoutAttribute.Top, 1, margin),
				NSLayoutConstraint.Create(child, NSLayoutAttribute.Bottom, NSLayoutRelation.Equal, parent, NSLayoutAttribute.Bottom, 1, -margin),
			};
			parent.AddConstraints(constraints);
			return constraints;
		}

		/// <summary>
		/// Adds the child to the parent and makes it fill the parent.
		/// </summary>
		public static void AddSubviewAndFill(this NSView parent, NSView child)
		{
			parent.AddSubview(child);
			ConstraintFill(parent, child, 0);
		}
	}
}
