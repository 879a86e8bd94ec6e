using System;
using System.Collections.Generic;
using System.Reflection;

namespace EVRALIX.Common.DataView;

/// <summary>
/// Decides whether a form control is enabled. It returns true unless the predicate applies and says
/// otherwise.
/// </summary>
public class AttributeControlFilter : IControlFilter
{

    #region Methods

    public AttributeControlFilter(Func<UiElementAttribute, MemberInfo, bool> predicate,
                                  List<string> targetControlLabels = null)
    {

        this._predicate = predicate;
        
        // Store labels as a list
        this._targetControlLabels = targetControlLabels ?? new List<string>();

    }

    #endregion

    #region Members

    private readonly Func<UiElementAttribute, MemberInfo, bool> _predicate;

    /// <summary>
    /// When this list is empty, the predicate applies to every control. Otherwise it applies only
    /// to controls whose Label is listed, matched case-sensitively.
    /// </summary>
    private readonly List<string> _targetControlLabels;

    #endregion

    #region Public methods

    public bool ShouldEnableControl(UiElementAttribute attribute, MemberInfo property)
    {

        // Return true if no predicate is specified
        if (this._predicate is null)
            return true;
        
        // Return true if our _targetControlLabel is specified and attribute Label
        // does not match
        if (this._targetControlLabels.Count > 0 && !this._targetControlLabels.Contains(attribute.Label))
            return true;

        // Return the predicate result in all other cases
        return this._predicate(attribute, property);

    }

    #endregion

}
