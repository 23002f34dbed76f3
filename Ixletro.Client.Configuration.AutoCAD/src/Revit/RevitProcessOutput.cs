/*
 * Result of a Revit helper run, deserialized from JSON.
 */
using System.Collections.Generic;

namespace Ixletro.Client.Configuration.AutoCAD.Revit
{
	public class RevitProcessOutput
	{
		private static RevitProcessOutput _empty;

		public IList<RevitInstance> Items { get; set; }

		public string ErrorMessage { get; set; }

		public bool Success { get; set; }

		public RevitProcessOutput()
		{
			Items = new List<RevitInstance>();
		}

		/// <summary>
		/// A single shared instance, created lazily and returned for every failed run; its Items
		/// list starts empty.
		/// </summary>
		public static RevitProcessOutput Empty
		{
			get
			{
				_empty = _empty ?? new RevitProcessOutput();
				return _empty;
			}
		}
	}
}
