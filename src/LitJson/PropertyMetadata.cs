/*
 * Reflection record for one member: the MemberInfo, its Type, and a field-or-not flag.
 */
using System;
using System.Reflection;

namespace LitJson {
	internal struct PropertyMetadata {
		public MemberInfo Info;
		public bool IsField;
		public Type Type;
	}
}
