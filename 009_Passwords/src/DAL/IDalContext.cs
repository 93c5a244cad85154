/*
 * Reads return sequences of categories, passwords and labels, plus the link records between
 * passwords and categories and between categories and labels. Each entity then has its own add,
 * update and delete call, and labels also have a batch update. Callers should dispose the context.
 */
using System;
using System.Collections.Generic;
using Passwords.Biz;

namespace Passwords.DAL
{
	/// <summary>
	/// For data access to a single underlying data source.
	/// </summary>
	public interface IDalContext : IDisposable
	{
		IEnumerable<Category> GetCategories();

		IEnumerable<Password> GetPasswords();

		IEnumerable<CategoryLabel> GetCategoryLabels();

		IEnumerable<PasswordCategory> GetPasswordCategories();

		IEnumerable<PasswordLabel> GetLabels();

		void UpdatePassword(Password password);

		void DeletePassword(Password password);

		void AddPassword(Password password);

		void AddCategory(Category category);

		void UpdateCategory(Category category);

		void DeleteCategory(Category category);

		void UpdateLabel(PasswordLabel label);

		void InsertLabel(PasswordLabel label);

		void UpdateLabels(IEnumerable<PasswordLabel> labels);

		void DeleteLabel(PasswordLabel label);
	}
}
