/*
 * Enum of JSON value kinds: None plus object, array, string, int, long, double and boolean.
 */
using System;


namespace LitJson {

  public enum JsonType {
    None,

    Object,
    Array,
    String,
    Int,
    Long,
    Double,
    Boolean
  }
}
