/*
 * Renders a 3D view into a UI RawImage through a temporary RenderTexture. InitImage sizes the
 * texture from a RectTransform and hands it to the image and to the camera if one exists.
 * LoadCameraView instantiates a prefab on layer 5 and limits its camera to that layer. SetView
 * parents a model under the prefab's ViewRoot and shifts the prefab along x by its id. InitImage
 * and LoadCameraView each assign the texture to the camera, so either may run first. SetView needs
 * LoadCameraView to have run. Release frees the texture and destroys the prefab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class RTHolder
    {
        private RenderTexture rt;
        private GameObject viewGameObject;
        private GameObject mView;
        private Transform viewRoot;
        private Camera viewCamera;
        private int mViewId;

        public void InitImage(RectTransform rectTransform,float rate=1)
        {
            var image = rectTransform.GetComponent<RawImage>();
            if (!image)
            {
                image = rectTransform.gameObject.AddComponent<RawImage>();
            }
            // The previous temporary texture is returned to the pool before a new one is taken, so
            // calling InitImage again replaces it.
            if (rt)
            {
                RenderTexture.ReleaseTemporary(rt);
            }
            var rect = rectTransform.rect;
            // rate scales the pixel size. For example, a 200x100 rect with rate 2 gives a 400x200
            // texture; fractions are truncated by the int casts.
            var size = new Vector2(rect.width * rate, rect.height * rate);
            rt = RenderTexture.GetTemporary((int)size.x,(int)size.y,1,RenderTextureFormat.ARGB32);
            // Point filtering samples the texture without smoothing.
            rt.filterMode = FilterMode.Point;
            image.texture = rt;
            if (viewCamera)
            {
                viewCamera.targetTexture = rt;
            }
        }
        public void LoadCameraView(string viewPath,Action<Camera> callback=null)
        {
            viewGameObject = Global.gApp.gResMgr.InstantiateObj(viewPath);
            // Layer 5 is Unity's built-in UI layer. The camera's culling mask is limited to that
            // layer alone.
            viewGameObject.SetLayer(5);
            viewCamera = viewGameObject.GetComponentInChildren<Camera>();
            viewCamera.cullingMask =LayersToMask(5);
            // ViewRoot must exist in the prefab, because SetView parents models under it.
            viewRoot = viewGameObject.transform.Find("ViewRoot");
            viewCamera.targetTexture = rt;
        }
        /// <summary>
        /// 通过id设置位置
        /// </summary>
        /// <param name="view"></param>
        /// <param name="id"></param>
        public void SetView(Transform view,int id)
        {
            mViewId = id;
            mView = view.gameObject;
            mView.SetLayer(5);
            view.SetParent(viewRoot, false);
            // Each id gets its own x offset, for example id 3 places the prefab at x = 30, so
            // holders with different ids stay apart in the scene.
            viewGameObject.transform.position = id * 10 * Vector3.right;
        }

        public int GetViewId()
        {
            return mViewId;
        }

        public void ReleaseView()
        {
            if (mView)
            {
                UnityEngine.Object.Destroy(mView);
                mView = null;
            }
        }
        public void Release()
        {
            // The camera's target is cleared after the texture is released, and the prefab is
            // destroyed last. A model set through SetView is destroyed separately by ReleaseView.
            if (rt)
            {
                RenderTexture.ReleaseTemporary(rt);
            }
            if (viewCamera)
            {
                viewCamera.targetTexture = null;
            }

            rt = null;
            if (viewGameObject)
            {
                UnityEngine.Object.Destroy(viewGameObject);
            }
        }
        private int LayersToMask(params int[] layers)
        {
            int mask = 0;

            foreach(int i in layers)
            {
                // Sets one bit per layer; for example layer 5 gives a mask of 32.
                mask = mask | (1 << i);
            }
            
            return mask;
        }
    }
}
