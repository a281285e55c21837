/*
 * A serializable configuration entry that stores one string value under a section and key pair.
 */
using System;

namespace Telvibex.Datamodel.Common
{
	[Serializable]
	public class SystemConfiguration : ObjBase
	{
		private string _section;

		private string _key;

		private string _value;

		public string Section
		{
			get => _section;
			set => _section = value;
		}

		public string Key
		{
			get => _key;
			set => _key = value;
		}

		public string Value
		{
			get => _value;
			set => _value = value;
		}
	}
}
