/*
 * Holds either a case-insensitive name-to-object map or one value. In value mode the map is null,
 * so lookups give null or defaults, writes are ignored and ToArray is empty. The copy constructor
 * shares the same map instead of copying it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// ActionQueueItem / ActionSender에서 사용되는 클래스
public class ActionParam
{
	/// Param - KeyValuePair
	Dictionary<string, object> _param = null;
	object _value = null;

	public ActionParam()
	{
		_param = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
	}
	public ActionParam(object value)
	{
		_value = value;
		HasValue = true;
	}

	public ActionParam(ActionParam copyParam)
	{
		_param = copyParam._param;
		_value = copyParam._value;
		HasValue = copyParam.HasValue;
	}

	public bool HasValue { get; private set; }

	/// KeyValuePair 배열
	public KeyValuePair<string, object>[] ToArray()
	{
		return _param != null ? _param.ToArray() : new KeyValuePair<string, object>[0];
	}

	/// KeyValuePair 배열 순환
	public void Foreach(Func<string, object, bool> func)
	{
		if (_param == null)
		{
			return;
		}

		foreach (var item in _param)
		{
			// Iteration stops at the first false that func returns.
			if (func(item.Key, item.Value) == false)
			{
				break;
			}
		}
	}

	/// 키로 갑 찾아오기
	public T Get<T>(string name)
	{
		// A missing key yields null, which works for reference types but fails the cast for value
		// types.
		return (T)this[name];
	}

	/// 키로 갑 찾아오기
	public T Get<T>(string name, T defValue)
	{
		if (IsExist(name) == false)
			return defValue;

		return (T)this[name];
	}

	/// 키로 갑 찾아오기
	public object this[string name]
	{
		get
		{
			return (_param != null && _param.ContainsKey(name) == true) ? _param[name] : null;
		}

		set
		{
			if (_param != null)
			{
				_param[name] = value;
			}
		}
	}

	/// 키가 존재하는지 확인
	public bool IsExist(string name)
	{
		if (_param == null)
		{
			return false;
		}
		return _param.ContainsKey(name);
	}
	
	/// 공유 데이터
	public void SetValue<T>(T value) where T : new()
	{
		_value = value;
		HasValue = true;
	}
	
	public T GetValue<T>() where T : new()
	{
		return (T)_value;
	}
}
