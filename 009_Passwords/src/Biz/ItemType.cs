/*
 * Item kinds numbered 0 through 9 in order, plus Internal, Categories and Name, which are set
 * apart at 999, 1000 and 1001.
 */
using System;
using Bridezo.Drawing;
using Passwords.DAL;

namespace Passwords.Biz
{
	public enum ItemType
	{
		Undefined,
		String,
		Password,
		Decimal,
		Memo,
		Date,
		Time,
		Selection,
		NumericPassword,
		MonthYear,
		Internal = 999,
		Categories = 1000,
		Name = 1001,
	}
}
