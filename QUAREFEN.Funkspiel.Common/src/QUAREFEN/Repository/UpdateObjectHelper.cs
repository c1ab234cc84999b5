using System.Reflection;

namespace QUAREFEN.Repository
{
	/// <summary>
	/// Copies the values of one object into another.
	/// </summary>
	public static class UpdateObjectHelper
	{
		/// <summary>
		/// Copies each property of the source that has a getter and a setter into the target, leaving out
		/// the <see cref="RepositoryItem.UpdateIgnoreProperties" /> of a repository item.
		/// </summary>
		/// <param name="target">The object to update.</param>
		/// <param name="source">The object to copy from.</param>
		public static void Update(object target, object source)
		{
			if (target == null || source == null)
				return;

			RepositoryItem item = target as RepositoryItem;

			foreach (PropertyInfo property in target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				if (property.GetIndexParameters().Length > 0 || property.GetGetMethod() == null || property.GetSetMethod(true) == null)
					continue;

				if (!property.DeclaringType.IsInstanceOfType(source))
					continue;

				if (item != null && item.UpdateIgnoreProperties.Contains(property.Name))
					continue;

				property.SetValue(target, property.GetValue(source, null), null);
			}
		}
	}
}
