using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug output on Android. Every line goes through a static ShowMsg call on a Java class, with a
/// new AndroidJavaClass created each time.
/// </summary>
public class AHHTestScript {

	public static void showText(Text[] str)
	{
		showText (str, "");
	}
	/// <summary>
	/// Sends a header, one "index--name--text" line per Text, then a footer. A null array or
	/// element throws.
	/// </summary>
	public static void showText(Text[] str, string  strname)
	{
		
		new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg","-------------text----------------"+strname);
		// An empty array returns after the header, so no footer is sent.
		if(str.Length==0)return;
		for( int i=0;i<str.Length;i++)
        {
			Text text = str[i];

			new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg",i+"--"+text.name+"--"+text.text);
		}
		new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg","---------------------------------"+strname);
	}


	/// <summary>
	/// Same layout as showText, with the footer likewise skipped for an empty array.
	/// </summary>
	static public  void showButton(Button[] str)
	{
		
		new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg","--------------button---------------");
		if(str.Length==0)return;
		for( int i=0;i<str.Length;i++)
		{
			Button text = str[i];
			// Appends the Transform found for child "Text", not a label string. A missing child
			// adds nothing.
			new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg",i+"--"+text.name+" text:"+text.transform.Find("Text"));
		}
		new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg","---------------------------------");
	}

	static public void showImage(Image[] str)
	{
		new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg","--------------image---------------");
		if(str.Length==0)return;
		for( int i=0;i<str.Length;i++)
		{
			Image text = str[i];
			new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg",i+"  "+text.name+" width:"+text.rectTransform.rect.width +"  height:"+text.rectTransform.rect.height);
		}
		new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg","---------------------------------");
	}

	/// <summary>
	/// A null object returns before anything is sent.
	/// </summary>
	public static void showLabel(GameObject obj)
	{
		if (obj == null)
			return;
		new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic("ShowMsg", "-------------label----------------"+obj.name);
		// Inactive Text children are not included.
		var texts = obj.GetComponentsInChildren<Text>();
		if (texts.Length == 0)
			return;
		for (int i = 0; i < texts.Length; i++)
		{
			var text = texts[i];
			new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic("ShowMsg", i + "--" + text.name + "--" + text.text);
		}
		new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic("ShowMsg", "---------------------------------" + obj.name);
	}
}
