// Property list page: hides the site's header, footer and banner above the results.
(function () {
    ["navbar", "footer", "container-banner", "dft-utility-bar"].forEach(function (name) {
        Array.prototype.forEach.call(document.getElementsByClassName(name), function (e) { e.style.display = "none"; });
    });
})();
