/*
 * Defines two attributes for fields only: a PropertyAttribute that tags a field with a component
 * Type, and one that attaches a comment string.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class UIComponentManifestAttribute : PropertyAttribute
{
    public Type type;
    public UIComponentManifestAttribute(Type type)
    {
        this.type = type;
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class UIManifestCommentAttribute : Attribute
{
    public string comment;    
    public UIManifestCommentAttribute(string comment)
    {
        this.comment = comment;
    }
}
