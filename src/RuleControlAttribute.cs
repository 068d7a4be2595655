/*
 * Marks a class with an optional Name; a class can carry it only once.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public class RuleControlAttribute : Attribute
{
	public string Name { get; set; }
}
