/*
 * An exception carrying a title alongside its message, both set once through the constructor.
 */
using System;
namespace RalnoVan.Model
{
	public sealed class NonCrashingException : Exception
	{
		private String _title;

		public NonCrashingException(String title, String messsage) 
			: base(messsage) 
		{
			Title = title;
		}

		public String Title
		{
			get { return _title; }
			private set { _title = value; }
		}
	}
}
