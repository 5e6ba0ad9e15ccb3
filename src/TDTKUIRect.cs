/*
 * Keeps a static list of screen rectangles that callers add and remove, testing cursor points
 * against them and drawing them as gizmos. Each stored rect's y is flipped against Screen.height
 * before each test or drawing.
 */
using UnityEngine;

using System.Collections.Generic;

public class TDTKUIRect : MonoBehaviour {
	private static List<Rect> uiRect=new List<Rect>();
	
	public static void AddRect(Rect rect){
		uiRect.Add(rect);
	}
	public static void RemoveRect(Rect rect){
		// Removes only the last stored rect matching all four fields.
		for(int i=uiRect.Count-1; i>=0; i--){
			if(uiRect[i].x==rect.x){
			if(uiRect[i].y==rect.y){
			if(uiRect[i].width==rect.width){
			if(uiRect[i].height==rect.height){
				uiRect.RemoveAt(i);
				break;
			}}}}
		}
	}
	
	public static bool IsCursorOnUI(Vector3 point){
		for(int i=0; i<uiRect.Count; i++){
			Rect rect=uiRect[i];
			// With a 600-pixel screen, a rect at y 10 and height 50 becomes y 540.
			rect.y=Screen.height-rect.y-rect.height;
			if(rect.Contains(point))return true;
		}
		return false;
	}
	
	void OnDrawGizmos () {
		foreach(Rect r in uiRect){
			Rect rect=r;
			rect.y= Screen.height-rect.y-rect.height;
			
			Vector3[] pointList=new Vector3[4];
			pointList[0]=new Vector3(rect.x, 			rect.y, 				0.5f);
			pointList[1]=new Vector3(rect.x+rect.width, rect.y, 				0.5f);
			pointList[2]=new Vector3(rect.x+rect.width, rect.y+rect.height, 	0.5f);
			pointList[3]=new Vector3(rect.x, 			rect.y+rect.height, 	0.5f);
			for(int i=0; i<pointList.Length; i++){
				Vector3 p=Camera.main.ScreenToWorldPoint(pointList[i]);
				int s=i+1; if(s==4) s=0;
				Vector3 q=Camera.main.ScreenToWorldPoint(pointList[s]);
				Gizmos.DrawLine(p, q);
			}
		}
	}
}
