/*
 * Text abstraction: a string value plus settings fetched by type through GetTextSetting, each
 * exposing one typed value; TextAlignment lists four alignment options.
 */
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Interfaces
{
	public interface IText
	{
		string Value { get; set; }
		T GetTextSetting<T>() where T : ITextSetting;
	}
	
	public interface ITextSetting
	{
	}

	public interface ITextSetting<T> : ITextSetting
	{
		T Value { get; set; }
	}
	
	public enum TextAlignment
	{
		Left,
		Center,
		Right,
		Justified
	}
}
