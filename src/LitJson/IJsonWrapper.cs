/*
 * A JSON value usable both as a list and as an ordered dictionary: it tests which kind it holds,
 * gets and sets bool, double, int, long and string values and its JsonType, and writes itself as
 * JSON either to a string or to a JsonWriter.
 */
using System.Collections;
using System.Collections.Specialized;

namespace LitJson {
  public interface IJsonWrapper : IList, IOrderedDictionary {

    bool IsArray   { get; }
    bool IsBoolean { get; }
    bool IsDouble  { get; }
    bool IsInt     { get; }
    bool IsLong    { get; }
    bool IsObject  { get; }
    bool IsString  { get; }

    bool     GetBoolean ();
    double   GetDouble  ();
    int      GetInt     ();
    JsonType GetJsonType ();
    long     GetLong    ();
    string   GetString  ();

    void SetBoolean (bool val);
    void SetDouble  (double val);
    void SetInt     (int val);
    void SetJsonType (JsonType type);
    void SetLong    (long val);
    void SetString  (string val);

    string ToJson ();
    void   ToJson (JsonWriter writer);
  }
}
