/*
 * Empty PropertyAttribute subclass that marks serialized fields; it holds no data.
 */
using UnityEngine;

public class IAPProductAttribute : PropertyAttribute {
}
