/*
 * Writes UI debug dumps as single-line messages through the static ShowMsg method of the Android
 * Java class named in each call. Each helper sends a header, then one line per element with its
 * index, name and a detail, then a footer. The text and label dumps add a caller-supplied or
 * object name to both header and footer. An empty array, or an object with no Text children, sends
 * only the header and returns before the footer.
 */
using UnityEngine;
using UnityEngine.UI;

public class AHHTestScript {

	public static void showText(Text[] texts)
	{
		// The empty name leaves the header and footer with no suffix.
		showText (texts, "");
	}
	public static void showText(Text[] texts, string  strname)
	{
		
		new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg","-------------text----------------"+strname);
		if(texts.Length==0)return;
		for( int i=0;i<texts.Length;i++)
        {
			Text text = texts[i];

			new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg",i+"--"+text.name+"--"+text.text);
		}
		new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg","---------------------------------"+strname);
	}


	static public  void showButton(Button[] buttons)
	{
		
		new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg","--------------button---------------");
		if(buttons.Length==0)return;
		for( int i=0;i<buttons.Length;i++)
		{
			Button button = buttons[i];
			// This appends the found child Transform, not its label string, so concatenation uses
			// the Transform's ToString; a missing child adds nothing.
			new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg",i+"--"+button.name+" text:"+button.transform.Find("Text"));
		}
		new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg","---------------------------------");
	}

	static public void showImage(Image[] images)
	{
		new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg","--------------image---------------");
		if(images.Length==0)return;
		for( int i=0;i<images.Length;i++)
		{
			Image image = images[i];
			new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg",i+"  "+image.name+" width:"+image.rectTransform.rect.width +"  height:"+image.rectTransform.rect.height);
		}
		new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic ("ShowMsg","---------------------------------");
	}

	public static void showLabel(GameObject obj)
	{
		if (obj == null)
			return;
		new AndroidJavaClass("com.zalnerio.pro.MainActivity").CallStatic("ShowMsg", "-------------label----------------"+obj.name);
		// This includes obj itself and, by default, only active children.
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
