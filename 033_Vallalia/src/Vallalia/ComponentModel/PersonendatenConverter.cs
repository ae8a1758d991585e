/*
 * Type converter that keeps the type passed to its constructor.
 */
using System;
using System.ComponentModel;

namespace Vallalia.ComponentModel {
	class PersonendatenConverter : TypeConverter {
		private readonly Type type;

		public PersonendatenConverter(Type type) {
			this.type = type;
		}
	}	//class
}	//namespace
