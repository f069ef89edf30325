// Benefits and FAQ pages: hides the site's header, footer and cookie bar; the app shows its own.
(function () {
    ["navbar", "footer", "dft-utility-bar", "dft-galrerel-cookie"].forEach(function (name) {
        Array.prototype.forEach.call(document.getElementsByClassName(name), function (e) { e.style.display = "none"; });
    });
})();
