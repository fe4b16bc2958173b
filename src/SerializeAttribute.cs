using System;

// 저장데이터에 필드가 추가된 버전.
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class SerializeAttribute : Attribute
{
	public string Version { get; set; }
}
