// Stand-in for the game engine: screen <-> rectangle conversions. A null camera means a canvas in screen pixels.
namespace UnityEngine {
    public static class RectTransformUtility {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
            localPoint = Vector2.zero;
            if (!ScreenPointToRectPlane(rect, screenPoint, cam, out Vector3 world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local) && rect.rect.Contains(local);

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);

        // Where the line of sight through the screen point meets the rectangle's plane (false when parallel to it).
        static bool ScreenPointToRectPlane(RectTransform rect, Vector2 p, Camera cam, out Vector3 world) {
            Vector3 At(float z) => cam == null ? new Vector3(p.x, p.y, z) : cam.ScreenToWorldPoint(new Vector3(p.x, p.y, z));
            Vector3 a = At(0f), dir = At(1f) - a, normal = rect.TransformDirection(Vector3.forward);
            float along = Vector3.Dot(dir, normal);
            world = a;
            if (Mathf.Abs(along) < 1e-6f) return false;
            world = a + dir * (Vector3.Dot(rect.position - a, normal) / along);
            return true;
        }
    }
}
