/*
 * Holds a single text value in one public field.
 */
using UnityEngine;

public class LanguageData 
{
    public string Value;
}
