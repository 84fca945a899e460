/*
 * Attribute with no data, allowed once on any field or property.
 */
using System;

namespace JALTEVIO.Framework
{
	[System.AttributeUsage( AttributeTargets.Field | AttributeTargets.Property ,AllowMultiple = false)]
	public class InjectAttribute :Attribute
	{
	}
}
