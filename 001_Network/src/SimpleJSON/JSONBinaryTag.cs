/*
 * Lists seven value-kind tags numbered from 1. No member is 0, so a default-initialised tag names
 * no kind.
 */
using System;

namespace SimpleJSON {
	public enum JSONBinaryTag {
		Array	= 1 
		,Class	= 2
		,Value	= 3
		,IntValue	= 4
		,DoubleValue= 5
		,BoolValue	= 6
		,FloatValue	= 7
	}
}
