/*
 * Pairs a key fixed at construction with a mutable value; Value4, IValueHolder.Secondary and
 * IExtendedState.Value all read the same stored value.
 */
using Zalvifen;
namespace Zalvifen
{
 public class KeyedValue:IExtendedState,IValueHolder{
  public object KeyData=null;
  public object ValueData=null;
  public KeyedValue(object key){KeyData=key;}

  public object Key{get{return KeyData;}}

  public object Value4{get{return ValueData;}set{ValueData=value;}}
  object IValueHolder.Primary{get{return Key;}}
  object IValueHolder.Secondary{get{return Value4;}}
  object IExtendedState.Value{get{return Value4;}set{Value4=value;}}
}
}
