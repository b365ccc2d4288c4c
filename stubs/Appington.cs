using System;
using System.Collections.Generic;

// Stand-in for the Appington ad plug-in (not the SDK): once initialised, a placement plays at
// once and prints a line; a conversion prints a line.
public static class Appington
{
	private static string m_appId;

	public static void init(string _appId)
	{
		m_appId = _appId;
	}

	public static void control(string _name, Dictionary<string, object> _values)
	{
		if (m_appId == null)
		{
			return;
		}
		if (_name == "placement")
		{
			Console.WriteLine("Appington: placement " + _values["id"] + " plays");
		}
		else if (_name == "conversion")
		{
			Console.WriteLine("Appington: conversion for placement " + _values["id"]);
		}
	}
}
